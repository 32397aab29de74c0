/*
 * Each call builds a new Ninject kernel from the given client interface and logger through the
 * application context, then resolves IApplication from that kernel.
 */
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ApplicationBuilder : IApplicationBuilder
    {
        private readonly IApplicationContext _applicationContext;

        public ApplicationBuilder(IApplicationContext applicationContext)
        {
            _applicationContext = applicationContext;
        }

        public IApplication buildApplication(IClientInterface clientInterface, IApplicationLogger applicationLogger)
        {
            return _applicationContext.build(clientInterface, applicationLogger).Get<IApplication>();
        }
    }
}
