/*
 * Runs the given delegate on a newly started thread and returns without waiting; a null delegate
 * is ignored.
 */
using System.Threading;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class CriticalSectionRunner : ICriticalSectionRunner
    {
        public void run(ThreadStart run)
        {
            if (run == null)
            {
                return;
            }

            Thread runnerThread = new Thread(run);
            runnerThread.Start();
        }
    }
}
