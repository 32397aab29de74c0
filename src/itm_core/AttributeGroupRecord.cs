/*
 * Stores one record as a list of strings and converts each added value by its type: booleans
 * become 1 or 0, doubles use a fixed decimal point, and arrays are joined with commas. Null
 * becomes -1 or an empty string, depending on which adder receives it. Every access locks the
 * list, and getData hands back a copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public class AttributeGroupRecord : IAttributeGroupRecord {
		private List<string> groupData;

		[Inject]
		public AttributeGroupRecord() {
			groupData = new List<string>();
		}

		public List<string> getData() {
			lock (groupData) {
				return groupData.GetRange(0, groupData.Count);
			}
		}

		public void add(object field) {
			lock (groupData) {
				// A null field throws here; the addString, addNumber, addBoolean and addArray
				// methods deal with null before calling this.
				groupData.Add(field.ToString());
			}
		}

	    public void addString(object field)
	    {
	        add(string.Format("{0}", field));
	    }

	    public void addArray(object field) {
			object[] field_objarray = null;
			string[] field_strarray = null;
			string field_string = null;

			// A string[] also casts to object[], so the string[] branch is tested first; an int[]
			// fits none of the casts and, like null, is stored as an empty string.
			try { field_objarray = (object[]) field; } catch (Exception) { }
			try { field_strarray = (string[]) field; } catch (Exception) { }
			try { field_string = (string) field; } catch (Exception) { }

			if (null != field_strarray) {
				add(String.Join(", ", field_strarray));
			} else if (null != field_objarray) {
				add(String.Join(", ", field_objarray));
			} else if (null != field_string) {
				add(field_string);
			} else {
				add("");
			}
		}

		public void addBoolean(object field) {
			// It's a "object box" containing a bool
			if (field != null && field.GetType() == typeof(Boolean))
			{
				add(((bool) field) ? "1" : "0");
			}
			else
			{
				// Otherwise field must be a string: "true" in any case gives 1, other text gives
				// 0, and a value of any other type throws InvalidCastException.
				add((field == null) ? "-1" : (((string)field).Equals("True", StringComparison.OrdinalIgnoreCase) ? "1" : "0"));
			}
		}

		public void addNumber(object field) {
			if (null == field) {
				add("-1");
				return;
			}
			var asString = "";

			if (field.GetType() == typeof(double))
			{
				// Doubles use the en-US format, so 2.5 is stored as 2.5 whatever the current
				// culture; other types use the current culture.
				asString = ((double) field).ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat);
			}
			else
			{
				asString = field.ToString();
			}
			add(asString);
		}

		public string getField(int field) {
			lock (groupData)
			{
				if (field < 0)
				{
					throw new ApplicationException("Could not get the attribute at [" + field + "].");
				}
				if (field > groupData.Count - 1)
				{
					throw new ApplicationException("Tried to get the attribute at [" + field + "] but the size was [" + groupData.Count + "].");
				}

				return groupData[field];
			}
		}

		public void setField(int field, object value) {
			lock (groupData)
			{
				if (null == value) {
					groupData[field] = "";
					return;
				}
				groupData[field] = value.ToString();
			}
		}

		public int getSize() {
			lock (groupData) {
				return groupData.Count;
			}
		}

		public string pop() {
			lock (groupData) {
				// The lock is reentrant, so calling getSize inside it is allowed.
				if (0 == getSize()) {
					return null;
				}
				var field = groupData[getSize() - 1];
				groupData.RemoveAt(getSize() - 1);
				return field;
			}
		}

		public void append(IAttributeGroupRecord record) {
			lock (groupData) {
				// For an AttributeGroupRecord argument, getData returns a copy, so appending a
				// record to itself doubles its fields without changing the list while it is
				// enumerated.
				foreach (var field in record.getData()) {
					groupData.Add(field);
				}
			}
		}
	}
}
