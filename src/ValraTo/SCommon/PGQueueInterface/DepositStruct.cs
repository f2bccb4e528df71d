/*
 * Declares an internal message code, a message-header layout and the public deposit record whose
 * properties PGDeposit reads when it builds queue messages.
 */
using System.Messaging;
namespace PaymentGateway.OMS 
{
	internal enum PGMessageCode
	{
		PAYMENT_UPDATE=13000,
	}

	internal struct tagMessageHeader
	{
		public long lTimeStamp;
		public string sAlphaChar;
		public PGMessageCode enumMsgCode;
		public short shortErrorCode;
		public char[] cTimeStamp1;
		public short shortMessageLength;
		public short shortMarketSegmentId;
	}

	#region tagDepositStruct
	/// <summary>
	/// Value type, so assigning or passing it copies all five fields; the string fields still refer
	/// to the same string objects.
	/// </summary>
	public struct tagDepositStruct
	{
		private string m_sDealerId;	                 // DealerId
		private string m_sGroupId;                   // GroupId
		/// <summary>
		/// Kept as a long, but PGDeposit converts it to a 32-bit int when serializing, so values
		/// outside the int range throw there.
		/// </summary>
		private long m_lCashCollateral;              // Deposit Amount
		/// <summary>
		/// PGDeposit also uses this as the sort key of its list, so no two added records may share
		/// a periodicity.
		/// </summary>
		private int m_iPeriodicity;                  // Periodicity
		private string strManagerId;                 // Manager Id
		public string ManagerId
		{
			set
			{
				strManagerId = value;
			}
			get
			{
				return strManagerId;
			}
		}

		public string DealerId
		{
			set
			{
				m_sDealerId = value;
			}
			get
			{
				return m_sDealerId;
			}
		}

		public string GroupId
		{
			set
			{
				m_sGroupId = value;
			}
			get
			{
				return m_sGroupId;
			}
		}

		public int Periodicity
		{
			set
			{
				m_iPeriodicity = value;
			}
			get
			{
				return m_iPeriodicity;
			}
		}

		public long CashCollateral
		{
			set
			{
				m_lCashCollateral = value;
			}
			get
			{
				return m_lCashCollateral;
			}
		}
	}
	#endregion
}
