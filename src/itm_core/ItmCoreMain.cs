/*
 * Start builds the application context, the builder and the IBM wrapper by hand, then gives them
 * to a new bootstrap and starts it. Each call creates fresh instances.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ItmCoreMain
    {
        public static void Start()
        {
            IApplicationContext applicationContext = new ApplicationContext();
            IApplicationBuilder applicationBuilder = new ApplicationBuilder(applicationContext);
            IIBMWrapper ibmWrapper = new IBMWrapper();
            IApplicationBootstrap applicationBootstrap = new ApplicationBootstrap(applicationBuilder, ibmWrapper);
            applicationBootstrap.start();
        }
    }
}
