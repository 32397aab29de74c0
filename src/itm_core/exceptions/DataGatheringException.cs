using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core.exceptions {
	/// <summary>
	/// An expected failure of a gatherer; the request is answered with its error code.
	/// </summary>
	public class DataGatheringException : Exception {
		private readonly IErrorCode errorCode;

		public DataGatheringException(string message) : this(message, ITMErrorCode.General) {
		}

		public DataGatheringException(string message, IErrorCode errorCode) : base(message) {
			this.errorCode = errorCode;
		}

		public IErrorCode getErrorCode() {
			return errorCode;
		}
	}
}
