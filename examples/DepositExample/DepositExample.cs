/*
 * Builds two deposit records for the same manager, dealer and group but with different collateral
 * and periodicity, queues both in one PGDeposit bound to a local private queue, and sends them
 * with a single SendDataToOMS call.
 */
namespace PaymentGateway.OMS
{
	using System;

	public class DepositExample
	{
		public static void Main()
		{
			string strQueuePath = @".\private$\omsdeposit";
			PGDeposit pgdeposit = new PGDeposit(strQueuePath, 13000);	// PAYMENT_UPDATE
			tagDepositStruct depositstruct = new tagDepositStruct();
			depositstruct.ManagerId = "MGR01";
			depositstruct.DealerId = "DLR01";
			depositstruct.GroupId = "GRP01";
			depositstruct.CashCollateral = 50000;
			depositstruct.Periodicity = 2;
			pgdeposit.Add(depositstruct);
			depositstruct.CashCollateral = 25000;
			depositstruct.Periodicity = 1;
			pgdeposit.Add(depositstruct);
			pgdeposit.SendDataToOMS();
			Console.WriteLine("Sent 2 deposits to " + strQueuePath);
			// Mono's RabbitMQ provider keeps its connection threads alive: end the process here
			Environment.Exit(0);
		}
	}
}
