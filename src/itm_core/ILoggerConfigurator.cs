/*
 * A single configure() step, which Ninject binds to LoggerConfigurator.
 */
using System.CodeDom;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(LoggerConfigurator))]
    public interface ILoggerConfigurator {
        void configure();
    }
}
