/*
 * The producer side of events. Each fire call has the factory wrap a group and record, with or
 * without a subnode key, into an event and puts it on the [Events] queue, where EventHandlingLoop
 * sends it to ITM. If Enqueue throws an ApplicationException, the error is logged and the event is
 * lost. The caller never sees that failure.
 */
using System;
using com.ibm.taltavel.agent.valmenia.itm_core.attribute;
using com.ibm.taltavel.agent.valmenia.itm_core.utils;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class EventNotifier : IEventNotifier
    {
        private readonly IEventFactory _eventFactory;
        private readonly IBlockingQueue<IEvent> _eventQueue;
        private readonly IApplicationLogger _applicationLogger;

        [Inject]
        public EventNotifier(IEventFactory eventFactory, [Events] IBlockingQueue<IEvent> eventQueue, IApplicationLogger applicationLogger)
        {
            _eventFactory = eventFactory;
            _eventQueue = eventQueue;
            _applicationLogger = applicationLogger;
        }

        public void fire(IAttributeGroup attributeGroup, IAttributeGroupRecord record)
        {
            // The event is created before the try block, so an exception from the factory reaches
            // the caller.
            IEvent eventToProcess = _eventFactory.create(attributeGroup, record);
            try
            {
                _eventQueue.Enqueue(eventToProcess);
            }
            catch (ApplicationException)
            {
                _applicationLogger.error(
                    string.Format("Could not put the current event in the queue - attribute group: {0}",
                                 attributeGroup.getName()));
            }
        }

        /// <summary>
        /// This overload behaves the same, but it tags the event with the subnode key and includes
        /// that key in the error log.
        /// </summary>
        public void fire(IAttributeGroup attributeGroup, IAttributeGroupRecord record, string subnode)
        {
            IEvent eventToProcess = _eventFactory.create(attributeGroup, record, subnode);
            try
            {
                _eventQueue.Enqueue(eventToProcess);
            }
            catch (ApplicationException)
            {
                _applicationLogger.error(
                    string.Format("Could not put the current event in the queue - attribute group: {0}, subnode: {1}.",
                                 attributeGroup.getName(), subnode));
            }
        }
    }
}
