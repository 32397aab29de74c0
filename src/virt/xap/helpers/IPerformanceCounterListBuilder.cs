/*
 * Works with counters named by instance: AddCounter returns a bool, NextValue a float and getSize
 * an int. PerformanceCounterListBuilder implements it.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers
{
    [ImplementedBy(typeof(PerformanceCounterListBuilder))]
    public interface IPerformanceCounterListBuilder
    {
        bool AddCounter(string instanceName);

        float NextValue(string instanceName);

        void resetJustCalledOnList();

        void cleanList();

        int getSize();
    }
}
