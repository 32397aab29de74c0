/*
 * Visitor that turns each record into a native record with the record creator and passes it,
 * together with the stored request id, to the record setter.
 */
using System;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public class AttributeGroupDataRecordSetter : IAttributeGroupDataRecordSetter, IAttributeGroupDataVisitor {
		private readonly IITMRecordSetter recordSetter;
		private readonly IITMRecordCreator recordCreator;
		/// <summary>
		/// Must be set through setRequestId before visit; one instance holds one request id.
		/// </summary>
		private string requestId;

		[Inject]
		public AttributeGroupDataRecordSetter(IITMRecordSetter recordSetter, IITMRecordCreator recordCreator) {
			requestId = null;
			this.recordSetter = recordSetter;
			this.recordCreator = recordCreator;
		}

		public IAttributeGroupRecord visit(IAttributeGroupRecord record) {
			if (null == requestId) {
				throw new ApplicationException("Tried to use the data record setter without setting a request id first.");
			}
			recordSetter.set(recordCreator.createITMRecord(record), requestId);
			// Always returns null.
			return null;
		}

		public void setRequestId(string requestId) {
			this.requestId = requestId;
		}
	}
}
