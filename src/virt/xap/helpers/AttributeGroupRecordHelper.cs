/*
 * Reports whether a record carries values beyond the fields of a stored baseline record.
 */
using System;
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers
{
	public class AttributeGroupRecordHelper : IAttributeGroupRecordHelper
	{
		private List<String> _baseline;
		
		public void AddBaseline(IAttributeGroupRecord baseline)
		{
			_baseline = null;
			_baseline = baseline.getData();
		}
		
		public bool ContainsMoreThanEssentialAttributes(IAttributeGroupRecord record)
		{
			if(_baseline == null)
			{
				return false;
			}
			var recordItms = record.getData();
			// Only fields past the baseline's length are checked. For example, with a 3-field
			// baseline and a 5-field record, indices 3 and 4 are checked.
			for (var i = _baseline.Count; i < recordItms.Count; i++)
			{
				if(!String.IsNullOrEmpty(recordItms[i])){
					return true;
				}
			}
			return false;
		}
	}
}
