/*
 * Sets a string array record against the request with the given id.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(ITMRecordSetter))]
    public interface IITMRecordSetter {
        void set(string [] record, string requestId);
    }
}
