/*
 * Builds the core kernel. Every interface marked [ImplementedBy] is bound to its class; the client
 * interface and the logger are the given instances. The event notifier and the event loop share one
 * event queue, and the request manager gets one request handler source a request type: the data
 * gathering one answers collect requests, the task one answers task requests.
 */
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core.attribute;
using com.ibm.taltavel.agent.valmenia.itm_core.utils;
using Ninject;
using Ninject.ImplementedBy;
using Ninject.Modules;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ApplicationContext : IApplicationContext
    {
        public IKernel build(IClientInterface clientInterface, IApplicationLogger applicationLogger)
        {
            return new StandardKernel(new CoreModule(clientInterface, applicationLogger));
        }

        public class CoreModule : NinjectModule
        {
            private readonly IClientInterface clientInterface;
            private readonly IApplicationLogger applicationLogger;

            public CoreModule(IClientInterface clientInterface, IApplicationLogger applicationLogger)
            {
                this.clientInterface = clientInterface;
                this.applicationLogger = applicationLogger;
            }

            public override void Load()
            {
                ImplementedByMapper.map(this);

                Bind<IClientInterface>().ToConstant(clientInterface);
                Bind<IApplicationLogger>().ToConstant(applicationLogger);

                Bind<IBlockingQueue<IEvent>>().ToProvider<EventBlockingQueueProvider>().WhenTargetHas<EventsAttribute>().InSingletonScope();
                Bind<IRequestHandlerSource>().To<RequestHandlerSource>().WhenTargetHas<DataGatheringAttribute>()
                    .WithConstructorArgument("requestHandler", context => context.Kernel.Get<DataGatheringRequestHandler>());
                Bind<IRequestHandlerSource>().To<RequestHandlerSource>().WhenTargetHas<TaskAttribute>()
                    .WithConstructorArgument("requestHandler", context => context.Kernel.Get<TaskRequestHandler>());
                Bind<IDictionary<int, IRequestHandlerSource>>().ToProvider<RequestHandlerSourceMapProvider>();
            }
        }
    }
}
