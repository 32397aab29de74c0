/*
 * configure has an empty body, so calling it changes nothing.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class LoggerConfigurator : ILoggerConfigurator
    {
        public void configure()
        {
        }
    }
}
