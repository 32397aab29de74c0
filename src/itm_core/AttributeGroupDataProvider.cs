/*
 * Returns a new, empty AttributeGroupData without a kernel, so its select and map throw.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public class AttributeGroupDataProvider : IAttributeGroupDataProvider {
		public IAttributeGroupData get() {
			return new AttributeGroupData();
		}
	}
}
