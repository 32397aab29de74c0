/*
 * Exception for a failed task that carries a TaskReturnCode, set once at construction and read
 * back through getReturnCode.
 */
using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core.exceptions {
	public class TaskHandlerException : Exception {
		private readonly TaskReturnCode returnCode;

		public TaskHandlerException(string message, TaskReturnCode returnCode) : base(message) {
			this.returnCode = returnCode;
		}

		public TaskReturnCode getReturnCode() {
			return returnCode;
		}
	}
}
