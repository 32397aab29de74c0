/*
 * Declares one mapping call that gathers a hostname, five single-record dictionaries, five
 * collections of dictionaries and four boolean test outcomes, and returns one attribute group data
 * result. Ninject binds it to XenApp6StatusMapper.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    [ImplementedBy(typeof(XenApp6StatusMapper))]
    public interface IXenApp6StatusMapper
    {
        /// <summary>
        /// All fifteen arguments are positional, and several share a type. A caller who swaps two
        /// dictionaries, two collections or two booleans will still compile, so follow this exact
        /// order, which puts the four test flags last.
        /// </summary>
        IAttributeGroupData map(string hostname,
                              Dictionary<string, object> metaframeServerDictionary,
                              Dictionary<string, object> memoryUsedDictionary,
                              Dictionary<string, object> operatingSystemDictionary,
                              Dictionary<string, object> metaframePresentationServerDictionary,
                              Dictionary<string, object> loadEvaluatorDictionary,
                              Collection<Dictionary<string, object>> cpuUsageDictionaries,
                              Collection<Dictionary<string, object>> metaframeSessionExplicitDictionaries,
                              Collection<Dictionary<string, object>> metaframeSessionAnonymousDictionaries,
                              Collection<Dictionary<string, object>> metaframeSessionDownDictionaries,
                              Collection<Dictionary<string, object>> icaSessionDetailsDictionaries,
                              bool icaListenerTest,
                              bool imaTest,
                              bool requestTicketTest,
                              bool terminalServicesTest);
    }
}
