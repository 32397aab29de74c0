/*
 * Bootstrap contract: a single parameterless start() call that returns nothing.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IApplicationBootstrap {
        void start();
    }
}
