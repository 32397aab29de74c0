/*
 * Keeps the most recent fatal data-gathering error in an injected reference holder, shared as a
 * singleton so every component sees the same error. Each set replaces the previous error, and
 * isFatalError is true whenever a non-null error is stored. The string overload wraps the cause in
 * a new ApplicationException carrying the given message.
 */
using System;
using Ninject;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    [Singleton]
    public class DataGatheringFatalError : IDataGatheringFatalError
    {
        private readonly helpers.AtomicReference<ApplicationException> _fatalError;

        [Inject]
        public DataGatheringFatalError(helpers.AtomicReference<ApplicationException> fatalError)
        {
            _fatalError = fatalError;
        }

        public bool isFatalError()
        {
            return getFatalError() != null;
        }

        public ApplicationException getFatalError()
        {
            return _fatalError.get();
        }

        public void setFatalError(string message, Exception newFatalError)
        {
            _fatalError.set(new ApplicationException(message, newFatalError));
        }

        public void setFatalError(ApplicationException fatalError)
        {
            _fatalError.set(fatalError);
        }
    }
}
