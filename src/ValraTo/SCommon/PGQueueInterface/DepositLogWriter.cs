/*
 * Appends timestamped messages to one text file per day inside a folder, which is created on
 * construction if missing. Each entry is followed by a line of twenty asterisks.
 */
namespace PaymentGateway.OMS
{
	using System;
	using System.Messaging;
	using System.IO;
	
	public class DepositLogWriter
	{
		private StreamWriter swLog;
		private String strLogPath;

		public DepositLogWriter(String strpFolderPath)
		{
			strLogPath = strpFolderPath;
			if (Directory.Exists(strLogPath) != true)
				Directory.CreateDirectory(strLogPath); 

			// The trailing separator lets the date-based file name be appended directly.
			if (!strLogPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
				strLogPath = strLogPath + Path.DirectorySeparatorChar; 
		}
	
		public void WriteLog(String strpMessage)
		{
			try
			{
				// The name is a four-digit year plus a two-digit month and day, so each day gets a
				// new file; true opens it for appending.
				swLog = new StreamWriter( strLogPath +  DateTime.Now.Year.ToString ("0000") + DateTime.Now.Month.ToString("00") + 
					DateTime.Now.Day.ToString("00") + ".txt", true);
					swLog.WriteLine(DateTime.Now.Hour.ToString("00") + ":" + DateTime.Now.Minute.ToString("00") 
					+ ":" + DateTime.Now.Second.ToString("00") + " : " + 	strpMessage);
					swLog.WriteLine(new string('*', 20 ));
					swLog.Close();
			}
			catch(Exception) 
			{	// Do Nothing; But Do Not Stop Processing 
			}
		}
	}
}
