/*
 * Stores task handlers with set and looks one up by command name with get.
 */
using System.Collections.Generic;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
       [ImplementedBy(typeof(TaskHandlerHolder))]
    public interface ITaskHandlerHolder {
			ITaskHandler get(string commandName);
			void set(List<ITaskHandler> taskHandlers);
    }
}
