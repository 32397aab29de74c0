/*
 * Returns a new, empty AttributeGroupRecord on each call.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public class AttributeGroupRecordProvider : IAttributeGroupRecordProvider {
		public IAttributeGroupRecord get() {
			return new AttributeGroupRecord();
		}
	}
}
