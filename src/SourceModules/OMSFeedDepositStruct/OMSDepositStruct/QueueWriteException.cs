/*
 * Exception that wraps failures of QueueWriter's constructor and WriteMessage. It keeps the
 * original message and a code of -1 for queue errors or -2 for any other error.
 */
namespace PaymentGateway.OMS
{
	using System.Messaging;

	#region QueueWriteException
	
	public class QueueWriteException : System.Exception
	{
		string strErrorMessage;
		int iErrorCode;
        
		public QueueWriteException(string strpErrorMessage, MessageQueueExceptionType mqExceptionType)
		{
			strErrorMessage = strpErrorMessage;
			iErrorCode =(int) mqExceptionType;
		}
		public override string Message{get{return strErrorMessage;}}
		public int ErrorCode{get{return iErrorCode;}}
    }
	#endregion
}
