/*
 * Turns text laid out like PowerShell list output into a collection of PSObjects. Blank lines cut
 * the text into blocks, and each block's "key : value" lines fill one dictionary.
 * FakePowerShellCreator.createComplex then makes one object per dictionary, in block order. For
 * example, "Name : S1\nZones : A,B\n\nName : S2" gives two dictionaries: the first maps Name to
 * "S1" and Zones to the array ["A", "B"].
 */
using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.core
{
    public class FakeCommandParser : IFakeCommandParser
    {
        public Collection<PSObject> ParseStandardOut(string standardOut)
        {
            Collection<PSObject> result = new Collection<PSObject>();

            FakePowerShellCreator fakePowerShellCreator = new FakePowerShellCreator();

            // Blank lines with either line ending separate blocks. Empty input gives an empty
            // collection. Only zero-length pieces are dropped, so a piece of bare line breaks
            // still yields an empty dictionary.
            string [] singleObjectSplitArray = standardOut.Split(new string[] { "\r\n\r\n", "\n\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, object>[] dictionaryArray = new Dictionary<string, object>[singleObjectSplitArray.Length];
            int index = 0;
            foreach (string singleObjectSplit in singleObjectSplitArray)
            {
                string[] spliteLineArray = singleObjectSplit.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
                // Each block gets a new dictionary. Add throws if a key repeats within one block,
                // but the same key in different blocks is allowed.
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                foreach (string spliteLine in spliteLineArray)
                {
                    if (!spliteLine.Contains(":"))
                    {
                        continue;
                    }
                    // Splitting at most once keeps colons inside the value, so "Time : 10:30"
                    // gives key "Time" and value "10:30".
                    var keyAndValue = spliteLine.Split(new string[] { ":" }, 2, System.StringSplitOptions.RemoveEmptyEntries);
                    var key = keyAndValue[0].Trim();
                    var value = "";
                    if (spliteLine.Trim().Equals(""))
                    {
                        continue;
                    }
                    // For "Name :" the empty value piece is removed, leaving only the key, which
                    // then maps to an empty string.
                    if (keyAndValue.Length == 1)
                    {
                        dictionary.Add(key, "");
                        continue;
                    }
                    value = keyAndValue[1].Trim();
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^\{.*\}$");
                    // A value that holds a comma, or is wrapped in braces, becomes an untrimmed
                    // string array. "A, B" gives "A" and " B", and "{x}" stays as the single item
                    // "{x}".
                    if (value.Contains(",") || regex.IsMatch(value))
                    {
                        dictionary.Add(key, value.Split(','));
                    }
                    else
                    {
                        dictionary.Add(key, value);
                    }
                }
                dictionaryArray[index] = dictionary;
                ++index;
            }

            // Objects are created only after every block has been parsed.
            foreach (var dictionary in dictionaryArray)
            {
                result.Add(fakePowerShellCreator.createComplex(dictionary));
            }
            
            return result;
        }
    }
}
