/*
 * Gives local time; durations are whole seconds truncated toward zero, so 2.9 seconds gives 2.
 */
using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core.utils {
	public class Clock : IClock {
		public DateTime now() {
			return DateTime.Now;
		}

		public Int32 getDurationInSeconds(DateTime start, DateTime end) {
			return (Int32) (end - start).TotalSeconds;
		}
	}
}
