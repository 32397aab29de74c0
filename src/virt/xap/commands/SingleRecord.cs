/*
 * One result record: property names mapped to values, plus an error code and message.
 */
using System.Collections.Generic;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.commands
{
    public class SingleRecord : Dictionary<string, object>
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
