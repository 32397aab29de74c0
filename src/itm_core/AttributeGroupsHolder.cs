/*
 * Singleton store for the attribute group list; set replaces the list reference, and get returns
 * that same list rather than a copy, so callers share it and can change it.
 */
using System.Collections.Generic;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
	[Singleton]
	public class AttributeGroupsHolder : IAttributeGroupsHolder {
		private List<IAttributeGroup> _attributeGroups = new List<IAttributeGroup>();

		public void set(List<IAttributeGroup> attributeGroups) {
			lock (_attributeGroups) {
				_attributeGroups = attributeGroups;	
			}
		}

		public List<IAttributeGroup> get() {
			lock (_attributeGroups) {
				return _attributeGroups;
			}
		}

	}
}
