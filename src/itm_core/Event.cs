/*
 * Holds an attribute group, one of its records and an optional subnode key. The values are fixed
 * at construction, and a null key marks an event that is not for a subnode.
 */
using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class Event : IEvent
    {
        private readonly IAttributeGroup _attributeGroup;
        private readonly IAttributeGroupRecord _attributeGroupRecord;
        /// <summary>
        /// This stays null when the two-argument constructor is used.
        /// </summary>
        private readonly String _subnodeKey;

        public Event(IAttributeGroup attributeGroup, IAttributeGroupRecord attributeGroupRecord)
        {
            _attributeGroup = attributeGroup;
            _attributeGroupRecord = attributeGroupRecord;
            _subnodeKey = null;
        }

        public Event(IAttributeGroup attributeGroup, IAttributeGroupRecord attributeGroupRecord, String subnodeKey)
        {
            _attributeGroup = attributeGroup;
            _attributeGroupRecord = attributeGroupRecord;
            _subnodeKey = subnodeKey;
        }

        public IAttributeGroupRecord getAttributeGroupRecord()
        {
            return _attributeGroupRecord;
        }

        public IAttributeGroup getAttributeGroup()
        {
            return _attributeGroup;
        }

        public String getSubnodeKey()
        {
            return _subnodeKey;    
        }

        /// <summary>
        /// A subnode event built with a null key also reports false here, so it is treated as a
        /// plain event.
        /// </summary>
        public bool isSubnode()
        {
            return (_subnodeKey != null);
        }
    }
}
