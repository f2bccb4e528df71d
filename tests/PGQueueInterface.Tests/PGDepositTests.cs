/*
 * Tests PGDeposit against real MSMQ queues: records are read back to check their byte layout and
 * order, the daily log is checked for each step, a refused queue must be logged and throw
 * QueueWriteException, and sending must work without log settings.
 */
namespace PaymentGateway.OMS
{
	using System;
	using System.Configuration;
	using System.IO;
	using System.Messaging;
	using System.Text;
	using Xunit;

	public class PGDepositTests
	{
		private static tagDepositStruct Deposit(int i, string strpGroupId)
		{
			tagDepositStruct depositstruct = new tagDepositStruct();
			depositstruct.ManagerId = "MGR" + i;
			depositstruct.DealerId = "DLR" + i;
			depositstruct.GroupId = strpGroupId;
			// Fields scale with i so each record is recognisable on read-back, e.g. deposit 2 has
			// collateral 2000 and periodicity 2.
			depositstruct.CashCollateral = 1000 * i;
			depositstruct.Periodicity = i;
			return depositstruct;
		}

		private static string Ascii(byte[] b, int iOffset, int iLength)
		{
			// Only trailing NULs are trimmed, so any trailing spaces stay in the text and would
			// fail the comparison.
			return Encoding.ASCII.GetString(b, iOffset, iLength).TrimEnd('\0');
		}

		private static void SendOne(string strpQueuePath)
		{
			PGDeposit pgdeposit = new PGDeposit(strpQueuePath, 13000);
			pgdeposit.Add(Deposit(1, "GRP1"));
			pgdeposit.SendDataToOMS();
		}

		// Runs a deposit on a fresh log folder and returns the day's log and what the send threw
		private static string LogOf(string strpQueuePath, out Exception exp)
		{
			// Deleting the folder first leaves only this run's lines in the day's file.
			string strLogFolder = ConfigurationSettings.AppSettings["PGLog"];
			if(Directory.Exists(strLogFolder))
				Directory.Delete(strLogFolder, true);
			// Record.Exception hands back what the send threw, or null, instead of failing here.
			exp = Record.Exception(() => SendOne(strpQueuePath));
			return File.ReadAllText(Path.Combine(strLogFolder, DateTime.Now.ToString("yyyyMMdd") + ".txt"));
		}

		[Fact]
		public void SendDataToOMSWritesOneRecordPerDepositInPeriodicityOrder()
		{
			string strQueuePath = @".\private$\deposit" + Guid.NewGuid().ToString("N");
			PGDeposit pgdeposit = new PGDeposit(strQueuePath, 13000);
			// Added out of periodicity order and with trailing spaces in GroupId; the reads expect
			// periodicity 1 first and the group without spaces.
			pgdeposit.Add(Deposit(2, "GRP2  "));
			pgdeposit.Add(Deposit(1, "GRP1  "));
			pgdeposit.SendDataToOMS();
			long longNow = (long)DateTime.Now.Subtract(new DateTime(1980, 1, 1)).TotalSeconds;

			MessageQueue mq = new MessageQueue(strQueuePath);
			mq.Formatter = new BinaryMessageFormatter();
			for(int i = 1; i <= 2; i++)
			{
				// Layout checked below: manager at 0 (15 bytes), seconds since 1980-01-01 at 15,
				// 13000 at 23, dealer at 39 and group at 55 (16 bytes each), collateral at 71,
				// periodicity at 75.
				byte[] b = (byte[])mq.Receive(TimeSpan.FromSeconds(10)).Body;
				Assert.Equal(79, b.Length);
				Assert.Equal("MGR" + i, Ascii(b, 0, 15));
				Assert.InRange(BitConverter.ToInt64(b, 15), longNow - 60, longNow);
				Assert.Equal(13000, BitConverter.ToInt16(b, 23));
				Assert.Equal("DLR" + i, Ascii(b, 39, 16));
				Assert.Equal("GRP" + i, Ascii(b, 55, 16));
				Assert.Equal(1000 * i, BitConverter.ToInt32(b, 71));
				Assert.Equal(i, BitConverter.ToInt32(b, 75));
			}
			// Both records are consumed, so the timed Receive on the empty queue throws.
			Assert.Throws<MessageQueueException>(() => mq.Receive(TimeSpan.FromSeconds(1)));
			mq.Close();
		}

		[Fact]
		public void DepositStepsAreLoggedInTheDailyFile()
		{
			Exception exp;
			string strLog = LogOf(@".\private$\depositlog" + Guid.NewGuid().ToString("N"), out exp);
			Assert.Null(exp);
			// Each message must fill a line after an hh:mm:ss stamp and be followed by a line of
			// 20 asterisks.
			foreach(string strMessage in new string[]{"MGR1", "Data to be written into Queue", "Data written to Queue successfully"})
				Assert.Matches(@"(?m)^\d\d:\d\d:\d\d : " + strMessage + @"\r?\n\*{20}\r?$", strLog);
		}

		[Fact]
		public void FailedWriteIsLoggedAndThrown()
		{
			Exception exp;
			Assert.Contains("Error in writing data to Queue", LogOf(@".\amq.refused", out exp));
			Assert.IsType<QueueWriteException>(exp);
		}

		// A domain of its own, with no settings file: no PGLogFlag and no PGLog
		[Fact]
		public void SendWorksWithoutLogSettings()
		{
			AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
			setup.ConfigurationFile = "nosettings.config";
			AppDomain domain = AppDomain.CreateDomain("nosettings", null, setup);
			domain.DoCallBack(() => SendOne(@".\private$\nolog" + Guid.NewGuid().ToString("N")));
			AppDomain.Unload(domain);
		}
	}
}
