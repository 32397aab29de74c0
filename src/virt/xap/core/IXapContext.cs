/*
 * Declares a single build step that takes the configuration, the logger, the event notifier and
 * the run state, and returns a Ninject kernel. XapContext supplies the implementation.
 */
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.core
{
    [ImplementedBy(typeof(XapContext))]
    public interface IXapContext
    {
        IKernel build(IApplicationConfiguration applicationConfiguration, IApplicationLogger logger,
                  IEventNotifier eventNotifier, IDataGatheringRunState runState);
    }
}
