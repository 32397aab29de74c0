/*
 * Collection of attribute group records with visitor-style traversal: each passes every record to
 * a visitor, select filters through a selector, and map transforms through a mapper. It also
 * counts, adds, fetches and truncates records, and carries an error code.
 */
using com.ibm.taltavel.agent.valmenia.itm_core.helpers;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IAttributeGroupData {
				void each(IAttributeGroupDataVisitor attributeGroupDataVisitor);
				IAttributeGroupData select(IAttributeGroupDataSelector attributeGroupDataSelector);
				IAttributeGroupData map(IAttributeGroupDataMapper attributeGroupDataMapper);
				int getSize();
				void add (IAttributeGroupRecord record);
                void truncate(int limit);
                IAttributeGroupRecord getRecord(int number);
                void setErrorCode(int errorCode);
				com.ibm.taltavel.agent.valmenia.itm_core.helpers.Integer getErrorCode();        
    }
}
