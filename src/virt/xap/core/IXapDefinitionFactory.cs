/*
 * Extends IDataProviderDefinitionFactoryEx with a build method that receives configuration,
 * logger, event notifier and run state. Ninject binds it to XapDefinitionFactory.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.core
{
    [ImplementedBy(typeof(XapDefinitionFactory))]
    public interface IXapDefinitionFactory : IDataProviderDefinitionFactoryEx
    {
        void build(IApplicationConfiguration configuration, IApplicationLogger applicationLogger,
                   IEventNotifier eventNotifier, IDataGatheringRunState runState);
    }
}
