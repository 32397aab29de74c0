/*
 * Holds an ordered list of attribute group records plus an optional error code, and runs visitor
 * passes over them. each hands every record to a visitor, select collects the records a selector
 * approves, and map collects whatever a mapper returns for each record. select and map build their
 * result through the Ninject kernel, so they work only on instances made with the kernel
 * constructor. add and truncate change this object in place.
 */
using System;
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core.helpers;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public class AttributeGroupData : IAttributeGroupData {
		/// <summary>
		/// Stays null until setErrorCode is called.
		/// </summary>
		private Integer errorCode;
		private IKernel kernel;
		private List<IAttributeGroupRecord> records = new List<IAttributeGroupRecord>();

		[Inject]
		public AttributeGroupData(IKernel kernel) {
			this.kernel = kernel;
			this.errorCode = null;
		}

		/// <summary>
		/// Leaves kernel null, so select and map throw on objects built this way.
		/// </summary>
		public AttributeGroupData()
		{
			this.errorCode = null;
		}

		private void checkForKernel(string methodName) {
			if (null == kernel)
				throw new ApplicationException("Cannot call " + methodName + " if this object was not constructed with a Kernel.");
		}

		public void each(IAttributeGroupDataVisitor attributeGroupDataVisitor) {
			foreach (IAttributeGroupRecord attributeGroupRecord in records) {
				attributeGroupDataVisitor.visit(attributeGroupRecord);
			}
		}

		public IAttributeGroupData select(IAttributeGroupDataSelector attributeGroupDataSelector) {
			checkForKernel("select");

			// The result is a new container from the kernel that holds the same record objects,
			// not copies.
			var attributeGroupData = kernel.Get<IAttributeGroupData>();

			foreach (var attributeGroupRecord in records) {
				bool include = attributeGroupDataSelector.visit(attributeGroupRecord);
				if (include) {
					attributeGroupData.add(attributeGroupRecord);
				}
			}

			return attributeGroupData;
		}

		public IAttributeGroupData map(IAttributeGroupDataMapper attributeGroupDataMapper) {
			checkForKernel("map");
			var attributeGroupData = kernel.Get<IAttributeGroupData>();

			foreach (var attributeGroupRecord in records) {
				// One result is added per source record, whatever the mapper returns.
				attributeGroupData.add(attributeGroupDataMapper.visit(attributeGroupRecord));
			}

			return attributeGroupData;
		}

		public int getSize() {
			return records.Count;
		}

		public void add(IAttributeGroupRecord record) {
			records.Add(record);
		}

		public void truncate(int limit) {
			if (limit < 0) {
				throw new ApplicationException("Cannot truncate to a negative limit of [" + limit + "].");
			}

			List<IAttributeGroupRecord> truncatedRecords = new List<IAttributeGroupRecord>();

			// Keeps the first limit records; a limit at or above the count keeps them all, so
			// limit 5 on 3 records keeps 3, and limit 0 empties the list.
			for (int index = 0; index < limit && index < records.Count; index++) {
				truncatedRecords.Add(records[index]);
			}

			records = truncatedRecords;
		}

		public IAttributeGroupRecord getRecord(int number) {
			if (number >= records.Count) {
				throw new ArgumentOutOfRangeException("Cannot fetch record which does not exist.");
			}

			return records[number];
		}

		public void setErrorCode(int errorCode) {
			this.errorCode = errorCode;
		}

		public Integer getErrorCode() {
			return errorCode;
		}
	}
}
