/*
 * Pairs a method that registers a baseline record with a boolean test on a record's attributes.
 * Both work on IAttributeGroupRecord, and AttributeGroupRecordHelper implements them.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers
{
    [ImplementedBy(typeof(AttributeGroupRecordHelper))]
    public interface IAttributeGroupRecordHelper
    {
        void AddBaseline(IAttributeGroupRecord baseline);

        bool ContainsMoreThanEssentialAttributes(IAttributeGroupRecord record);
    }
}
