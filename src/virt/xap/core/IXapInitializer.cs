/*
 * Data provider initializer interface whose [ImplementedBy] default implementation is
 * XapInitializer.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.core
{
    [ImplementedBy(typeof(XapInitializer))]
    public interface IXapInitializer : IDataProviderInitializer
    {
    }
}
