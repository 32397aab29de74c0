/*
 * Singleton registry of task handlers keyed by command name. set builds a fresh map and swaps it
 * in whole, and get throws NoSuchElementException for an unknown command.
 */
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [Singleton]
    public class TaskHandlerHolder: ITaskHandlerHolder {
        /// <summary>
        /// Marked volatile so a map swapped in by set is seen by other threads; no map is altered
        /// after it is assigned here.
        /// </summary>
        private volatile Dictionary<string, ITaskHandler> taskHandlers = new Dictionary<string, ITaskHandler>();

        public ITaskHandler get(string commandName) {
            ITaskHandler toReturn;
            this.taskHandlers.TryGetValue(commandName, out toReturn);
            // TryGetValue leaves toReturn null for an absent key; a null commandName instead makes
            // TryGetValue throw ArgumentNullException.
            if (toReturn == null) {
                throw new NoSuchElementException("Task Handlers", commandName);
            }
            return toReturn;
        }
        
        public void set(List<ITaskHandler> handlers) {
            var resultMap = new Dictionary<string, ITaskHandler>(handlers.Count);
            // Add throws on a duplicate command name, which aborts set before the swap, so the
            // previous map stays in use.
            handlers.ForEach(handler => resultMap.Add(handler.getCommand(), handler));
            this.taskHandlers = resultMap;
        }
    }
}
