/*
 * Takes a ThreadStart delegate and runs it through run().
 */
using System.Threading;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface ICriticalSectionRunner {
        void run(ThreadStart run);
    }
}
