/*
 * Splits an action string into a list; TaskRequestHandler treats the first entry as the command
 * and the rest as its arguments.
 */
using System.Collections.Generic;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(TaskCommandParser))]
    public interface ITaskCommandParser {
        List<string> parse(string theActionString);
    }
}
