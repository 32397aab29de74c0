/*
 * Declares AddCpu, which takes a collection of string-keyed process dictionaries and a subnode key
 * and returns a collection of the same shape. AddCpuToProcessDictionaries implements it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers
{
    [ImplementedBy(typeof(AddCpuToProcessDictionaries))]
    public interface IAddCpuToProcessDictionaries
    {
        Collection<Dictionary<string, object>> AddCpu(Collection<Dictionary<string, object>> processes,
                                                      string subnodekey);
    }
}
