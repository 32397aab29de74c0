/*
 * Wraps the two Event constructors so callers can get events through IEventFactory. A null subnode
 * argument gives an event whose isSubnode is false.
 */
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class EventFactory : IEventFactory
    {
        [Inject]
        public EventFactory()
        {
        }

        public IEvent create(IAttributeGroup attributeGroup, IAttributeGroupRecord attributeGroupRecord)
        {
            return new Event(attributeGroup, attributeGroupRecord);
        }

        public IEvent create(IAttributeGroup attributeGroup, IAttributeGroupRecord record, string subnode)
        {
            return new Event(attributeGroup, record, subnode);
        }
    }
}
