/*
 * Event carrying an attribute group, one record, a subnode key and a flag saying whether it is a
 * subnode event.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IEvent {
				IAttributeGroupRecord getAttributeGroupRecord();
				IAttributeGroup getAttributeGroup();
				string getSubnodeKey();
				bool isSubnode();
    }
}
