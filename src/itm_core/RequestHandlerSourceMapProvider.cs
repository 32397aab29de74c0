/*
 * A Ninject provider for the map from request type to handler source: COLLECTDATA goes to the
 * [DataGathering] source and TASKREQUEST to the [Task] source. The map is built once in the
 * constructor, and each Get returns that same dictionary, so any change made by one consumer is
 * seen by all. RequestManager looks sources up by request type, and no other types are present.
 */
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core.attribute;
using Ninject.Activation;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class RequestHandlerSourceMapProvider : Provider<Dictionary<int, IRequestHandlerSource>>
    {
        private readonly IRequestHandlerSource _dataCollectionRequestHandlerSource;
        private readonly IRequestHandlerSource _taskHandlerSource;
        private readonly Dictionary<int, IRequestHandlerSource> contents;

        public RequestHandlerSourceMapProvider([DataGathering] IRequestHandlerSource dataCollectionRequestHandlerSource, [Task] IRequestHandlerSource taskHandlerSource)
        {
            _dataCollectionRequestHandlerSource = dataCollectionRequestHandlerSource;
            _taskHandlerSource = taskHandlerSource;
            contents = new Dictionary<int, IRequestHandlerSource>();

            // Add throws ArgumentException if a key is already present, so the two type constants
            // must differ.
            contents.Add(CpciRequest.COLLECTDATA, dataCollectionRequestHandlerSource);
            contents.Add(CpciRequest.TASKREQUEST, taskHandlerSource);
        }

        public Dictionary<int, IRequestHandlerSource> Get(IContext context)
        {
            return contents;
        }

        protected override Dictionary<int, IRequestHandlerSource> CreateInstance(IContext context)
        {
            return Get(context);
        }
    }
}
