/*
 * Hands out a fresh record setter on every call; each one shares the injected creator and setter
 * but keeps its own request id, so setting the id on one never affects another.
 */
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public class AttributeGroupDataRecordSetterProvider : IAttributeGroupDataRecordSetterProvider {
		private readonly IITMRecordCreator recordCreator;
		private readonly IITMRecordSetter recordSetter;

		[Inject]
		public AttributeGroupDataRecordSetterProvider(IITMRecordCreator recordCreator, IITMRecordSetter recordSetter) {
			this.recordCreator = recordCreator;
			this.recordSetter = recordSetter;
		}

		public IAttributeGroupDataRecordSetter get() {
			return new AttributeGroupDataRecordSetter(recordSetter, recordCreator);
		}
	}
}
