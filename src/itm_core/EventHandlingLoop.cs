/*
 * The consumer side of events. start queues a single work item on the [Events] thread pool, and it
 * keeps taking events from the [Events] queue and passing each one to the ITM responder while the
 * run state says running. The producer, EventNotifier, enqueues through a queue that is also
 * injected under [Events]. The loop stops once the run state is cleared, as RequestHandlingLoop
 * does on exit, or when the thread is interrupted.
 */
using System;
using System.Threading;
using com.ibm.taltavel.agent.valmenia.itm_core.attribute;
using com.ibm.taltavel.agent.valmenia.itm_core.utils;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class EventHandlingLoop : IEventHandlingLoop
    {
        private readonly IBlockingQueue<IEvent> _eventQueue;
        private readonly IContainedThreadPool _containedThreadPool;
        private readonly IITMResponder _itmResponder;
        private readonly IApplicationLogger _applicationLogger;

        [Inject]
        public EventHandlingLoop([Events] IBlockingQueue<IEvent> eventQueue, [Events] IContainedThreadPool containedThreadPool, IITMResponder itmResponder, IApplicationLogger applicationLogger)
        {
            _eventQueue = eventQueue;
            _containedThreadPool = containedThreadPool;
            _itmResponder = itmResponder;
            _applicationLogger = applicationLogger;
        }

        public void start(IDataGatheringRunState runState)
        {
            _applicationLogger.debug("Starting event handling thread.");
            // start returns at once, and processing goes on on a pool thread.
            _containedThreadPool.QueueUserWorkItem(o => processEvents(runState));
        }

        private void processEvents(IDataGatheringRunState runState)
        {
            while (runState.isRunning)
            {
                try
                {
                    // The poll waits at most three seconds, so the running flag is checked again
                    // at least that often even when no events arrive.
                    IEvent eventToProcess = _eventQueue.PollForSeconds(3);
                    // This check is repeated after waking so that an event taken after shutdown is
                    // dropped rather than sent.
                    if(!runState.isRunning) {
                        break;
                    }
                    if(eventToProcess != null) 
                    {
                        _itmResponder.sendEventData(eventToProcess);
                    }
                }
                catch (ThreadInterruptedException)
                {
                    break;
                }
                catch (Exception e)
                {
                    // Any other failure is logged and the loop goes on to the next event. The
                    // failed event is not retried.
                    _applicationLogger.error("Error sending event: " + e.Message);
                }
            }

            _applicationLogger.debug("Event handling loop exiting.");
        }
    }
}
