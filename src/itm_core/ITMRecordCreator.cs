/*
 * Converts attribute group records into the string arrays that the ITM client interface takes.
 */
using System;
using System.Collections.Generic;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ITMRecordCreator : IITMRecordCreator
    {
        private readonly IApplicationLogger _applicationLogger;

        public ITMRecordCreator(IApplicationLogger applicationLogger)
        {
            _applicationLogger = applicationLogger;
        }

        public String[] createITMErrorRecord()
        {
            // The error record has one element, an empty string. It is not a zero-length array.
            String[] record = {""};
            return record;
        }

        public String[] createITMRecord(IAttributeGroupRecord record)
        {
            // A null record gives a zero-length array, so ITMResponder.sendEventData then sends a
            // length of 0 instead of failing.
            if (record == null)
            {
                _applicationLogger.debug("Skipped null record in createITMRecord");
                return new String[0];
            }
            
            List<String> listRecord = record.getData();
            return listRecord.ToArray();
        }

    }
}
