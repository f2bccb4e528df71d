/*
 * Collects deposit records and sends each one to a message queue as a fixed 79-byte binary
 * message. Add copies a record into a SortedList keyed by periodicity. SendDataToOMS walks that
 * list in ascending key order, packs each record with GenerateBytes and passes the bytes to a
 * QueueWriter that the constructor opens with the binary formatter. When the PGLogFlag app setting
 * is ON, the steps are logged to the folder named by the PGLog setting.
 */
namespace PaymentGateway.OMS
{
	using System;
	using System.Configuration;
	using System.Collections;
	using System.Messaging;

	public class PGDeposit
	{
		private tagDepositStruct depositstruct;
		private tagMessageHeader messageheader;
		private SortedList slData;
		private string strQueuePath;
		private short shortMessageCode;
		private DepositLogWriter lwlog;
		private QueueWriter qwSendData;

		public PGDeposit(string strpQueuePath,short shortpMessageCode)
		{
			messageheader = new tagMessageHeader();
			slData = new SortedList();
			depositstruct = new tagDepositStruct();

			shortMessageCode = shortpMessageCode;
			strQueuePath = strpQueuePath;
			// QueueWriter creates the queue if it does not exist. Any failure surfaces here as a
			// QueueWriteException.
			qwSendData = new QueueWriter(strQueuePath, MessageFormat.BinaryFormat);
		}

		
		public void Add(tagDepositStruct pdepositstruct)
		{
			depositstruct.DealerId = pdepositstruct.DealerId;
			// Trim needs a non-null GroupId, or a NullReferenceException is thrown.
			depositstruct.GroupId = pdepositstruct.GroupId.Trim();
			depositstruct.CashCollateral = pdepositstruct.CashCollateral;
			depositstruct.Periodicity = pdepositstruct.Periodicity;
			depositstruct.ManagerId = pdepositstruct.ManagerId;
			// SortedList.Add throws ArgumentException on a duplicate periodicity. The untrimmed
			// record is stored, and GenerateBytes trims GroupId again later.
			slData.Add(pdepositstruct.Periodicity, pdepositstruct);	
			if(ConfigurationSettings.AppSettings["PGLogFlag"]=="ON")
			{
				lwlog = new DepositLogWriter(ConfigurationSettings.AppSettings["PGLog"]);
				lwlog.WriteLog(depositstruct.ManagerId);
			}
		}

		public void SendDataToOMS()
		{
			if(ConfigurationSettings.AppSettings["PGLogFlag"]=="ON")
			{
				lwlog = new DepositLogWriter(ConfigurationSettings.AppSettings["PGLog"]);
				lwlog.WriteLog("Data to be written into Queue");
			}
			for(int i = 0;i < slData.Count; i++)
			{
				depositstruct = (tagDepositStruct)slData.GetByIndex(i);
				WriteToQueue(GenerateBytes(depositstruct));
			}
		}
		
		private byte [] GenerateBytes(tagDepositStruct pdepositstruct)
		{
			byte[] bchLongdate;
			byte[] bchMessageCode;
			byte[] bchDealerId;
			byte[] bchGroupId;
			byte[] bchCashCollateral;
			byte[] bchPeriodicity;
			byte[] bchManagerId;
			int Len;
			TimeSpan ts;
			//since ts.TotalSeconds returns a double we need a long type to do just convert=> a faster operation
			long longdate;

			//get TimeStamp first
			ts = (DateTime.Now.Subtract(new DateTime(1980,1,1)));//calculate time difference
			// Whole seconds elapsed since the fixed epoch, truncated toward zero: 90.7 seconds
			// gives 90.
			longdate = (long)ts.TotalSeconds;
			
			bchMessageCode = BitConverter.GetBytes(shortMessageCode);					//-> 2 bytes
			bchLongdate = BitConverter.GetBytes(longdate);	//-> 8 bytes
			bchDealerId = System.Text.Encoding.ASCII.GetBytes(pdepositstruct.DealerId);
			bchGroupId = System.Text.Encoding.ASCII.GetBytes(pdepositstruct.GroupId.Trim());
			// Convert.ToInt32 throws OverflowException for collateral outside the int range.
			bchCashCollateral = BitConverter.GetBytes(Convert.ToInt32(pdepositstruct.CashCollateral));	//-> 4 bytes
			bchPeriodicity = BitConverter.GetBytes(pdepositstruct.Periodicity);			//-> 4 bytes
			bchManagerId = System.Text.Encoding.ASCII.GetBytes(pdepositstruct.ManagerId);

			// Layout: ManagerId at 0, timestamp at 15 (8 bytes), message code at 23 (2 bytes),
			// DealerId at 39, GroupId at 55, collateral at 71 (4 bytes) and periodicity at 75 (4
			// bytes). Bytes that are not written stay zero.
			Len = 79;
			byte[] b	 = new byte[Len];

			// The text fields are ASCII, with room for 15 bytes for ManagerId and 16 each for
			// DealerId and GroupId before the next offset. BitConverter writes numbers in the
			// machine's byte order.
			Buffer.BlockCopy(bchManagerId,0,b,0,bchManagerId.Length);
			Buffer.BlockCopy(bchLongdate,0,b,15,bchLongdate.Length);
			Buffer.BlockCopy(bchMessageCode,0,b,23,bchMessageCode.Length);
			Buffer.BlockCopy(bchDealerId,0,b,39,bchDealerId.Length);
			Buffer.BlockCopy(bchGroupId,0,b,55,bchGroupId.Length);
			Buffer.BlockCopy(bchCashCollateral,0,b,71,bchCashCollateral.Length);
			Buffer.BlockCopy(bchPeriodicity,0,b,75,bchPeriodicity.Length);

			return b;
		}

		private void WriteToQueue(byte[] bapData)
		{
			if(ConfigurationSettings.AppSettings["PGLogFlag"]=="ON")
				lwlog =	new DepositLogWriter(ConfigurationSettings.AppSettings["PGLog"]);
			try
			{
				qwSendData.WriteMessage(bapData);
				if(ConfigurationSettings.AppSettings["PGLogFlag"]=="ON")
				{
					lwlog.WriteLog("Data written to Queue successfully");
				}
			}
			catch(QueueWriteException)
			{
				if(ConfigurationSettings.AppSettings["PGLogFlag"]=="ON")
				{
					lwlog.WriteLog("Error in writing data to Queue");
				}
				// Rethrowing keeps the original stack trace, and SendDataToOMS stops at the first
				// record that fails.
				throw;
			}
		}
	}// class
}// namespace
