/*
 * Exception that carries a caller's message and a numeric code taken from a
 * MessageQueueExceptionType value: -1 for queue errors, -2 for other system errors.
 */
namespace PaymentGateway.OMS
{
	using System.Messaging;

	#region QueueReadException
	
	public class QueueReadException : System.Exception
	{
		string strErrorMessage;
		int iErrorCode;
        
		public QueueReadException(string strpErrorMessage, MessageQueueExceptionType mqExceptionType)
		{
			strErrorMessage = strpErrorMessage;
			iErrorCode =(int) mqExceptionType;
		}
		/// <summary>
		/// Overridden so that the stored text, not the base exception's default message, is what
		/// callers see.
		/// </summary>
		public override string Message{get{return strErrorMessage;}}
		public int ErrorCode{get{return iErrorCode;}}
    }
	#endregion
}
