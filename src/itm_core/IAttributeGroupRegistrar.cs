/*
 * A single register() step for attribute groups, which Ninject binds to AttributeGroupRegistrar.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(AttributeGroupRegistrar))]
    public interface IAttributeGroupRegistrar {
        void register();
    }
}
