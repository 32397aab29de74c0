/*
 * Mutable request record: handle, type, ids, action, subnode, attribute group, error code,
 * response rows and a shutdown flag, plus two raw IntPtr values.
 */
using System;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    	public interface ICpciRequest {
        int handle { get; set; }
        int type { get; set; }
        string id { get; set; }
        string requestStartedID { get; set; }
        /// <summary>
        /// TaskRequestHandler parses this string into a command name followed by that command's
        /// arguments.
        /// </summary>
        string action { get; set; }
        bool shuttingDown { get; set; }
        string subnode { get; set; }
        string[][] responseData { get; set; }
        string attributeGroup { get; set; }
        int errorCode { get; set; }
        IntPtr RequestPointer { get; set; }
        IntPtr requestInfoHead { get; set; }
    }


}
