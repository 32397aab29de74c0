/*
 * Turns PowerShell pipeline output into plain name-to-value dictionaries, so callers can read
 * properties without handling PSObject. extractFirst reads only the first object, while
 * extractAllWithEmptyDefault converts every object and extractAll wraps it to guarantee a
 * non-empty result. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation;
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers
{
    public class PowerShellPropertiesExtractor : IPowerShellPropertiesExtractor
    {
        readonly IApplicationLogger _applicationLogger;

        [Inject]
        public PowerShellPropertiesExtractor(IApplicationLogger applicationLogger)
        {
            _applicationLogger = applicationLogger;
        }

        public Dictionary<string, object> extractFirst(Collection<PSObject> psObjects)
        {
            Dictionary<string, object> extractedProperties = new Dictionary<string, object>();
            // Null or empty input gives an empty dictionary rather than null, so callers can look
            // up keys without a null check.
            if (psObjects != null && psObjects.Count > 0)
            {
                PSMemberInfoCollection<PSPropertyInfo> psPropertyInfos = psObjects[0].Properties;

                foreach (PSPropertyInfo psPropertyInfo in psPropertyInfos)
                {
                    object value = psPropertyInfo.Value;
                    // Add throws on a repeated property name, and a throwing getter is not caught
                    // here, unlike the per-object conversion below.
                    extractedProperties.Add(psPropertyInfo.Name, value);
                }
            }

            return extractedProperties;
        }

        public Collection<Dictionary<string, object>> extractAll(Collection<PSObject> psObjects)
        {
            Collection<Dictionary<string, object>> extractedProperties = extractAllWithEmptyDefault(psObjects);
            // Callers that iterate the result always get at least one entry: with no objects, one
            // empty dictionary is returned, so a blank row is produced instead of none.
            if (extractedProperties.Count == 0)
            {
                extractedProperties.Add(new Dictionary<string, object>());
            }
            return extractedProperties;
        }

        public Collection<Dictionary<string, object>> extractAllWithEmptyDefault(Collection<PSObject> psObjects)
        {
            Collection<Dictionary<string, object>> extractedProperties = new Collection<Dictionary<string, object>>();

            if (psObjects != null && psObjects.Count > 0)
            {
                foreach (PSObject psObject in psObjects)
                {
                    Dictionary<string, object> extractedProperty = new Dictionary<string, object>();
                    try
                    {
                        foreach (PSPropertyInfo psPropertyInfo in psObject.Properties)
                        {
                            object value = null;

                            try
                            {
                                // Script properties are never evaluated and are stored with a null
                                // value, as are properties whose getter throws, so one bad
                                // property does not drop the whole object.
                                if (psPropertyInfo.MemberType.ToString() != "ScriptProperty")
                                {
                                    value = psPropertyInfo.Value;
                                }
                            }
                            catch (Exception)
                            {
                            }

                            // A repeated property name keeps its first value.
                            if (!extractedProperty.ContainsKey(psPropertyInfo.Name))
                            {
                                extractedProperty.Add(psPropertyInfo.Name, value);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // If enumerating the properties throws part way, the partly filled dictionary
                    // still reaches this point and is kept.
                    if (!extractedProperties.Contains(extractedProperty))
                    {
                        extractedProperties.Add(extractedProperty);
                    }
                }
            }

            return extractedProperties;
        }
    }
}
