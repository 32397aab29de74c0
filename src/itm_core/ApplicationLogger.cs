/*
 * The agent's log. Entries are queued in the order they are logged and written to the RAS1 log by
 * the critical section runner, so a caller never waits on the log; each write takes every queued
 * entry in turn, so the log keeps their order.
 */
using System;
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core.enums;
using ibm.taltavel.agent.valmenia.itm_core.logging;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ApplicationLogger : IApplicationLogger
    {
        private readonly ICriticalSectionRunner _criticalSectionRunner;
        private readonly Ras1LogWrapper _ras1LogWrapper;
        private readonly Queue<KeyValuePair<LogLevels, string>> _pending = new Queue<KeyValuePair<LogLevels, string>>();

        public ApplicationLogger(ICriticalSectionRunner criticalSectionRunner, Ras1LogWrapper ras1LogWrapper)
        {
            _criticalSectionRunner = criticalSectionRunner;
            _ras1LogWrapper = ras1LogWrapper;
        }

        public void debug(string message)
        {
            log(LogLevels.Debug, message);
        }

        public void error(string message)
        {
            log(LogLevels.Error, message);
        }

        public void exception(string message, Exception exception)
        {
            log(LogLevels.Error, message + " " + exception);
        }

        private void log(LogLevels level, string message)
        {
            lock (_pending)
            {
                _pending.Enqueue(new KeyValuePair<LogLevels, string>(level, message));
            }
            _criticalSectionRunner.run(writePending);
        }

        private void writePending()
        {
            lock (_ras1LogWrapper)
            {
                while (true)
                {
                    KeyValuePair<LogLevels, string> entry;
                    lock (_pending)
                    {
                        if (_pending.Count == 0)
                        {
                            return;
                        }
                        entry = _pending.Dequeue();
                    }
                    _ras1LogWrapper.log(entry.Key, entry.Value);
                }
            }
        }
    }
}
