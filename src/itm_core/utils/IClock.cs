/*
 * Gives the current time and the duration in whole seconds between two DateTimes.
 */
using Ninject.ImplementedBy.Attributes;
using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core.utils {
    [ImplementedBy(typeof(Clock))]
    public interface IClock {
				DateTime now();
				Int32 getDurationInSeconds(DateTime start, DateTime end);
    }
}
