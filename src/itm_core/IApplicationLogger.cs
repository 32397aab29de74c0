/*
 * Logging contract with debug and error messages, plus an entry that carries an exception.
 */
using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IApplicationLogger {
        void debug(string message);
        void error(string message);
        void exception(string message, Exception exception);
    }
}
