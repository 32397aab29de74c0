/*
 * Fatal error slot, set from a message and exception or from an ApplicationException. isFatalError
 * queries it and getFatalError fetches it.
 */
using System;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(DataGatheringFatalError))]
    public interface IDataGatheringFatalError {
        bool isFatalError();
				ApplicationException getFatalError();

        void setFatalError(string message, Exception newFatalError);
        void setFatalError(ApplicationException fatalError);
    }
}
