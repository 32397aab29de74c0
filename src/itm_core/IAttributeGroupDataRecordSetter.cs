/*
 * A record visitor that also takes a request id through setRequestId.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(AttributeGroupDataRecordSetter))]
    public interface IAttributeGroupDataRecordSetter: IAttributeGroupDataVisitor {
        void setRequestId(string requestId);
    }
}
