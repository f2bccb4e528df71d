namespace PaymentGateway.OMS
{
	using System;
	using System.Messaging;
	
	///<summary>
	///Specifies the format of the message
	///</summary>
	public enum MessageFormat{XMLFormat, BinaryFormat, ActiveXFormat};

	///<summary>
	///Specifies the Exception Type
	///</summary>
	public enum MessageQueueExceptionType {MessageQueueException = -1, SystemException= -2};

	/// <summary>
	/// Sends byte arrays to a single MSMQ queue path. Every failure reaches callers as
	/// QueueWriteException.
	/// </summary>
	public class QueueWriter
	{
		private MessageQueue mqWriteQueue;
		private IMessageFormatter iMsgFmt;
		private string strWriteQueuePath = "";

		/// <summary>
		/// The QueueWriter constructor
		/// </summary>
		/// <param name="queuepath"> The path to the MessageQueue.</param>
		/// <param name="msgformat"> The format of the message to store into the MessageQueue</param>
		/// <remarks>It creates the Message Queue if it is not existing</remarks>
		public QueueWriter(string queuepath, MessageFormat msgformat)
		{
			try
			{
				strWriteQueuePath = queuepath;
				// Initialize the MessageQueue.
				if(MessageQueue.Exists(strWriteQueuePath))
					mqWriteQueue = new MessageQueue(strWriteQueuePath);
				else
					mqWriteQueue = MessageQueue.Create(strWriteQueuePath);
                
				//Set the MessageFormatter
				if(msgformat == MessageFormat.XMLFormat)
					iMsgFmt = new XmlMessageFormatter();
				else if(msgformat == MessageFormat.BinaryFormat)
					iMsgFmt = new BinaryMessageFormatter();
				else if(msgformat == MessageFormat.ActiveXFormat)
					iMsgFmt = new ActiveXMessageFormatter();
				// The same formatter is reapplied in WriteMessage, because each send uses a new
				// MessageQueue instance.
				mqWriteQueue.Formatter = iMsgFmt;
			}
			catch(MessageQueueException mqExp)
			{
				// MessageQueueException must be caught before Exception. The reverse order does
				// not compile, and queue errors would lose code -1.
				throw new QueueWriteException(mqExp.Message, MessageQueueExceptionType.MessageQueueException);
			}
			catch(Exception exp)
			{
				throw new QueueWriteException(exp.Message, MessageQueueExceptionType.SystemException);
			}
		}

		/// <summary>
		/// The WriteMessage method writes the Object to the specified Message Queue.
		/// </summary>
		/// <param name="data">OBject to the added to the message queue</param>
		public void WriteMessage(byte[] data)
		{
			try
			{
				// A new instance is opened for every send and closed after it. The one opened in
				// the constructor is replaced.
				mqWriteQueue = new MessageQueue(strWriteQueuePath);
                // Without this, the new instance would use its default XmlMessageFormatter instead
                // of the chosen one.
                mqWriteQueue.Formatter = iMsgFmt;
				mqWriteQueue.Send(data);
				mqWriteQueue.Close();
			}
			catch(MessageQueueException mqExp)
			{
				throw new QueueWriteException(mqExp.Message, MessageQueueExceptionType.MessageQueueException);
			}
			catch(Exception exp)
			{
				throw new QueueWriteException(exp.Message, MessageQueueExceptionType.SystemException);
			}
		}

		public string Path{get {return strWriteQueuePath;}}
		/// <summary>
		/// Closes whichever instance was opened most recently.
		/// </summary>
		public void Close(){mqWriteQueue.Close();}
	}
}
