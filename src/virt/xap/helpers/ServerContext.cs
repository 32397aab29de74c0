/*
 * Looks up the zone and farm name for a host by running a command through the injected caller,
 * taking the first returned object and reading one property from it. Answers are cached per host
 * and property for the life of the instance, so each lookup runs its command at most once per
 * host.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation;
using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers
{
    public class ServerContext : IServerContext
    {
        private const string GET_SERVER = "Get Server";
        private const string GET_FARM = "Get Farm";

        private readonly IXapCaller _xapCaller;
        private readonly IPowerShellPropertiesExtractor _powerShellPropertiesExtractor;
        private Dictionary<string, Dictionary<string, string>> _cache;
        private Dictionary<string, Tuple<string, string[], string[]>> commands;

        public ServerContext(IXapCaller xapCaller, IPowerShellPropertiesExtractor powerShellPropertiesExtractor)
        {
            this.commands = new Dictionary<string, Tuple<string, string[], string[]>>{
                                            {GET_SERVER,
                                             new Tuple<string, string[], string[]>("Get-XAServer", new string[]{"ZoneName"}, new string[]{"-server", "{0}", "-full"})
                                            },
                                            {GET_FARM,
                                             new Tuple<string, string[], string[]>("gwmi", new string[0], new string[]{"-namespace", "root\\Citrix", "-class", "Citrix_Farm"})
                                            }
            };
            _xapCaller = xapCaller;
            _powerShellPropertiesExtractor = powerShellPropertiesExtractor;
            _cache = new Dictionary<string, Dictionary<string, string>>();
        }

        public string getZoneName(string hostname)
        {
            // The zone query loads the named snap-in before running and targets the given host.
            return getPropertyFromCommand(hostname, "ZoneName", "Get-XAServer", new []{"-server", hostname, "-full"}, "Citrix.XenApp.Commands");
        }

        public string getFarmName(string hostname)
        {
            // The farm query passes neither host nor snap-in, so its answer does not depend on the
            // host, which here only keys the cache.
            return getPropertyFromCommand(hostname, "FarmName", "gwmi", new []{ "-namespace", "root\\Citrix", "-class", "Citrix_Farm" }, null);
        }

        private string getPropertyFromCommand(string hostname, string property, string command, string[] args, string snapin)
        {
            // A null or blank host returns null without calling the command or touching the cache.
            if (string.IsNullOrWhiteSpace(hostname)) return null;
            if (!_cache.ContainsKey(hostname)) _cache[hostname] = new Dictionary<string, string>();

            if (!_cache[hostname].ContainsKey(property))
            {
                Collection<PSObject> r = _xapCaller.Call(command, args, snapin);
                Dictionary<string, object> record = _powerShellPropertiesExtractor.extractFirst(r);
                // A missing or non-string property is stored as null, and that null is cached too,
                // so a failed lookup is not retried for this host.
                _cache[hostname][property] = record.SafelyGet(property) as string;
            }
            return _cache[hostname][property];
        }
    }
}
