/*
 * Per-record transform used by IAttributeGroupData.map; it takes one record and returns a record.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IAttributeGroupDataMapper {
        IAttributeGroupRecord visit(IAttributeGroupRecord record);
    }
}
