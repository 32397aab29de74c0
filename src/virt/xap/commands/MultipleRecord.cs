/*
 * A list of property-name-to-value records, with one error code and message for the whole set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.commands
{
    public class MultipleRecord : Collection<Dictionary<string, object>>
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
