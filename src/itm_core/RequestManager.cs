/*
 * Routes each request to the handler source registered for its type, then frees the request
 * through the client interface. For a RequestHandlerSource, handle only queues the work, so the
 * request is freed while the handler may still be running. An unknown type or a free failure is
 * rethrown as ApplicationException with the request's id and type.
 */
using System;
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core.attribute;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class RequestManager : IRequestManager
    {
        private readonly IDictionary<int, IRequestHandlerSource> _requestHandlerSources;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IClientInterface _clientInterface;

        [Inject]
        public RequestManager(IDictionary<int, IRequestHandlerSource> requestHandlerSources, IApplicationLogger applicationLogger, IClientInterface clientInterface)
        {
            _requestHandlerSources = requestHandlerSources;
            _applicationLogger = applicationLogger;
            _clientInterface = clientInterface;
        }

        public void process(ICpciRequest cpciRequest, IDataGatheringRunState runState)
        {
            int requestType = cpciRequest.type;

            _applicationLogger.debug(String.Format("Received request ({0}) of type: {1}", cpciRequest.id, requestType));

            try
            {
                // The indexer throws KeyNotFoundException for a type with no registered source,
                // and in that case the request is not freed.
                var handler = _requestHandlerSources[requestType];
                handler.handle(cpciRequest, runState);
                _clientInterface.freeRequest(cpciRequest.RequestPointer);
            }
            catch (CpciException e)
            {
                throw new ApplicationException(string.Format("Could not free request [{0}] of type [{1}].", cpciRequest.id, requestType), e);
            }
            catch (KeyNotFoundException) when (!_requestHandlerSources.ContainsKey(requestType))
            {
                throw new ApplicationException(String.Format("Received unknown request type [{0}].", requestType));
            }
        }

        /// <summary>
        /// The body is empty, so the call from RequestHandlingLoop's finally block does nothing.
        /// </summary>
        public void shutdown()
        {
            
        }
    }
}
