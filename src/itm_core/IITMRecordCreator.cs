/*
 * Builds string array records, either from an attribute group record or as an error record.
 */
using Ninject.ImplementedBy.Attributes;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(ITMRecordCreator))]
    public interface IITMRecordCreator {
        string[] createITMErrorRecord();
				string[] createITMRecord(IAttributeGroupRecord record);
    }
}
