/*
 * Fires an event for an attribute group record, either plain or with a subnode; Ninject binds it
 * to EventNotifier.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(EventNotifier))]
    public interface IEventNotifier {
        void fire(IAttributeGroup attributeGroup, IAttributeGroupRecord record);
				void fire(IAttributeGroup attributeGroup, IAttributeGroupRecord record, string subnode);
				}
}
