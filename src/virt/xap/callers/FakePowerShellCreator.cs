/*
 * Builds shell result objects from replayed text: a dictionary becomes one object with a note
 * property per entry, and a single trimmed string becomes one wrapped scalar.
 */
using System.Collections.Generic;
using System.Management.Automation;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.callers
{
    public class FakePowerShellCreator : IFakePowerShellCreator
    {
        public PSObject createComplex(Dictionary<string, object> propertiesDictionary)
        {
            var mocked_resources = new PSObject();

            foreach (var item in propertiesDictionary)
            {
                // Any value whose text holds a brace is read as a list: for example "{a, b}" loses
                // its braces, is split on commas and each part trimmed, giving the array ["a",
                // "b"].
                if (item.Value != null && item.Value.ToString().IndexOfAny(new[] { '{', '}' }) != -1)
                {
                    var value = item.Value.ToString();
                    value = value.Replace("{", "");
                    value = value.Replace("}", "");
                    var parts = value.Split(',');
                    var trimmedParts = new string [parts.Length];
                    for(int i=0; i < parts.Length; i++)
                    {
                        trimmedParts[i] = parts[i].Trim();
                    }
                    mocked_resources.Properties.Add(new PSNoteProperty(item.Key, trimmedParts));
                }
                else
                {
                    mocked_resources.Properties.Add(new PSNoteProperty(item.Key, item.Value));
                }
            }
            return mocked_resources;
        }

        public PSObject createSimple(string result)
        {
            // Empty or whitespace-only output yields null, so callers add nothing rather than an
            // empty object.
            if(result != null)
                result = result.Trim();

            if (string.IsNullOrEmpty(result))
            {
                return null;
            }
            return new PSObject(result);
        }
    }
}
