/*
 * Predicate for IAttributeGroupData.select; it returns true or false for each record.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IAttributeGroupDataSelector {
        bool visit(IAttributeGroupRecord attributeGroupRecord);
    }
}
