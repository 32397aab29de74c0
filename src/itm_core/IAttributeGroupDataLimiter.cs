/*
 * Passes attribute group data through a limit step and returns the resulting data.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(AttributeGroupDataLimiter))]
    public interface IAttributeGroupDataLimiter {
        IAttributeGroupData limit(IAttributeGroupData data);
    }
}
