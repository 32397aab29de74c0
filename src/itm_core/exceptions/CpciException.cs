/*
 * Exception that carries only a message, with no error or return code.
 */
using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core.exceptions {
	public class CpciException : Exception {
		public CpciException(string message) : base(message) {
		}
	}
}
