/*
 * A single enableNTEvents() step, which Ninject binds to the NTEventEnabler class.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(NTEventEnabler))]
    public interface INTEventsEnabler {
        void enableNTEvents();
    }
}
