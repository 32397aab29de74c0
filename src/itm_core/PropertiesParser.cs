/*
 * Reads an embedded resource of key=value lines into a dictionary. The resource is opened through
 * the resource loader, and each line is split at its first '='. Keys and values are trimmed, and
 * one pair of matching surrounding quotes is removed from the value. Errors while reading become
 * ApplicationException, and errors while closing the reader are only logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class PropertiesParser : IPropertiesParser
    {
        private readonly IApplicationLogger _applicationLogger;
        private readonly IResourceLoader _resourceLoader;

        [Inject]
        public PropertiesParser(IResourceLoader resourceLoader, IApplicationLogger applicationLogger)
        {
            _applicationLogger = applicationLogger;
            _resourceLoader = resourceLoader;
        }

        public IDictionary<string, string> readAndParse(string filename)
        {
            Stream propertiesFile = _resourceLoader.getResourceAsStream(filename);
            Dictionary<String, String> properties = new Dictionary<String, String>();
            StreamReader reader = new StreamReader(propertiesFile);
            try
            {
                // Splitting only on '\n' leaves a trailing '\r' on CRLF lines. The Trim calls
                // below remove it from keys and values.
                string[] lines = reader.ReadToEnd().Split('\n');
                foreach (String currentLine in lines)
                {
                    // The comment prefixes ;, # and ' are tested on the untrimmed line, so an
                    // indented comment line that contains '=' is parsed as a property.
                    if (string.IsNullOrEmpty(currentLine) || currentLine.StartsWith(";") || currentLine.StartsWith("#") || currentLine.StartsWith("'") || !currentLine.Contains("="))
                    {
                        continue;
                    }

                    // Only the first '=' splits the line, so "a=b=c" gives key "a" and value
                    // "b=c".
                    int splitPosition = currentLine.IndexOf('=');
                    string key = currentLine.Substring(0, splitPosition).Trim();
                    string value = currentLine.Substring(splitPosition + 1).Trim();

                    // For example, name = "My Agent" gives the value My Agent. Only matching quote
                    // pairs are removed, and quotes inside the value are kept.
                    if ((value.StartsWith("\"") && value.EndsWith("\"")) || (value.StartsWith("'") && value.EndsWith("'")))
                    {
                        value = value.Substring(1, value.Length - 2);
                    }

                    // The indexer overwrites, so when a key repeats, the last line wins.
                    properties[key] = value;
                }
            }
            catch (IOException e)
            {
                throw new ApplicationException(String.Format("Error reading properties resource {0}.", filename), e);
            }
            finally
            {
                try
                {
                    // The reader is closed on both success and failure. Closing it also closes the
                    // resource stream.
                    reader.Close();
                }
                catch (IOException e)
                {
                    _applicationLogger.exception(String.Format("Error closing the properties resource {0}.", filename), e);
                }
            }
            return properties;
        }
    }
}
