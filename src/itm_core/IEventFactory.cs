/*
 * Creates events from an attribute group and a record, with an overload that also takes a subnode.
 */
using Ninject.ImplementedBy.Attributes;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(EventFactory))]
    public interface IEventFactory {
        IEvent create(IAttributeGroup attributeGroup, IAttributeGroupRecord attributeGroupRecord);
				IEvent create(IAttributeGroup attributeGroup, IAttributeGroupRecord record, string subnode);
		}
}
