/*
 * Reports a missing key; key cpu in groups gives "No element [cpu] in groups."
 */
using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core.exceptions {
	public class NoSuchElementException : Exception {
		public NoSuchElementException(string collection, string key)
			: base(string.Format("No element [{0}] in {1}.", key, collection)) {
		}
	}
}
