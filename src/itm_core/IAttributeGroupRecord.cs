/*
 * One row of attribute values read back as strings. Fields are appended through typed add methods,
 * read and overwritten by index, popped off the end, or appended from another record.
 */
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(AttributeGroupRecord))]
    public interface IAttributeGroupRecord {
        List<string> getData();
        void add(object field);
        void addString(object field);
        void addArray(object field);
        void addBoolean(object field);
        void addNumber(object field);
        string getField(int field);
        void setField(int field, object value);
        int getSize();
        string pop();
        void append(IAttributeGroupRecord record);

    }
}
