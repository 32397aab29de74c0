/*
 * A task keyed by its command string, executed with arguments, a subnode key and the run state.
 */
using System.Collections.Generic;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface ITaskHandler {
        string getCommand();
				void execute(List<string> args, string subnodeKey, IDataGatheringRunState runState);
    }
}
