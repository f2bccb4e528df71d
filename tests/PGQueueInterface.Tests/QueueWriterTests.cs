/*
 * Checks QueueWriter directly: an XML-formatted byte array reads back unchanged from a fresh
 * queue, and a refused queue path surfaces as QueueWriteException carrying the system error type.
 */
namespace PaymentGateway.OMS
{
	using System;
	using System.Messaging;
	using Xunit;

	public class QueueWriterTests
	{
		[Fact]
		public void XMLFormatMessageReadsBackUnchanged()
		{
			// Includes 0 and 255 so the round trip covers both ends of the byte range.
			byte[] data = new byte[]{0, 1, 79, 255};
			QueueWriter qwWriter = new QueueWriter(@".\private$\writer" + Guid.NewGuid().ToString("N"), MessageFormat.XMLFormat);
			qwWriter.WriteMessage(data);
			qwWriter.Close();

			MessageQueue mq = new MessageQueue(qwWriter.Path);
			mq.Formatter = new XmlMessageFormatter(new Type[]{typeof(byte[])});
			Assert.Equal(data, (byte[])mq.Receive(TimeSpan.FromSeconds(10)).Body);
			mq.Close();
		}

		[Fact]
		public void RefusedQueueThrowsQueueWriteExceptionOfSystemType()
		{
			QueueWriter qwWriter = new QueueWriter(@".\amq.refused", MessageFormat.BinaryFormat);
			QueueWriteException exp = Assert.Throws<QueueWriteException>(() => qwWriter.WriteMessage(new byte[79]));
			Assert.Equal((int)MessageQueueExceptionType.SystemException, exp.ErrorCode);
		}
	}
}
