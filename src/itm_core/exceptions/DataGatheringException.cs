using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core.exceptions {
	/// <summary>
	/// An expected failure of a gatherer; the request is answered with the general error code.
	/// </summary>
	public class DataGatheringException : Exception {
		public DataGatheringException(string message) : base(message) {
		}

		public IErrorCode getErrorCode() {
			return ITMErrorCode.General;
		}
	}
}
