/*
 * Per-record visitor for IAttributeGroupData.each, returning a record from each visit.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IAttributeGroupDataVisitor {
        IAttributeGroupRecord visit(IAttributeGroupRecord record);
    }
}
