using System;
using System.Linq;
using System.Management.Automation;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using com.ibm.taltavel.agent.valmenia.virt.xap.mappers;
using Ninject;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6ConfigurationSag : IDataGatherer, IAttributeGroup
    {
        private readonly IXenApp6ConfigurationSubnodeMapper _mapper;
        private readonly IXapCaller _xapCaller;
        private readonly ICommandFactory _commandFactory;
        private readonly IPowerShellPropertiesExtractor _powerShellPropertiesExtractor;
        private readonly IApplicationLogger _applicationLogger;

        [Inject]
        public XenApp6ConfigurationSag(IXapCaller xapCaller,IXenApp6ConfigurationSubnodeMapper mapper, ICommandFactory commandFactory, IPowerShellPropertiesExtractor powerShellPropertiesExtractor, IApplicationLogger applicationLogger) 
        {
            _xapCaller = xapCaller;
            _mapper = mapper;
            _commandFactory = commandFactory;
            _powerShellPropertiesExtractor = powerShellPropertiesExtractor;
            _applicationLogger = applicationLogger;
        }

        public string getName()
        {
            return "XenApp_Configuration";
        }

        public int getVersion()
        {
            return 1;
        }

        public int getHandle()
        {
            return Handles.XEN_APP_6_CONFIGURATION_SAG;
        }
        
        public IAttributeGroupData gatherData(string subnodeKey, IDataGatheringRunState dataGatheringRunState)
        {
            // A null, empty or whitespace-only key throws DataGatheringException before any
            // PowerShell call.
            if (string.IsNullOrWhiteSpace(subnodeKey))
            {
                throw new DataGatheringException("Subnode received request with empty subnodeKey.");
            }

            _applicationLogger.debug($"XenApp6ConfigurationSag.gatherData({subnodeKey})");

            _xapCaller.CheckConnectivity(_commandFactory.Metaframe(),_powerShellPropertiesExtractor);

            var callPowershellResults = _xapCaller.CallPowershell(_commandFactory.GetFQDN(), false);
            // The FQDN is the string form of the first output object, or null when the command
            // returns nothing.
            var hostFQDN = callPowershellResults.Select(fqdn => fqdn.ToString()).FirstOrDefault();
            
            var getServer = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.XaServer(subnodeKey), false));

            // Stays empty unless the server dictionary is non-empty and the data source line
            // contains "=".
            string DatabaseHostIp = "";
            if (getServer.Count != 0)
            {
                // The install path is joined to the file name with no separator added, so it must
                // already end in a backslash: "C:\Citrix\" gives "C:\Citrix\Independent Management
                // Architecture\mf20.dsn".
                string citrixMetaframePath = DictionaryHelpers.SafelyGet(getServer, "CitrixInstallPath").ToString();

                string strMF20PathToDBDSN = $"{citrixMetaframePath}Independent Management Architecture\\mf20.dsn";

                var DatabaseHostName = _xapCaller.CallPowershell(_commandFactory.GetDatabaseHostName(strMF20PathToDBDSN), false);
                var strDBFromAPI = DatabaseHostName.Select(dbhstname => dbhstname.ToString()).FirstOrDefault();
                // A null first result or one without "=" skips the lookup and leaves the IP empty.
                if (strDBFromAPI != null && strDBFromAPI.Contains("="))
                {
                    // Takes everything after the first "=": for "SERVER=dbhost\CITRIX_METAFRAME",
                    // IndexOf gives 6, so Substring(7) is "dbhost\CITRIX_METAFRAME".
                    int len = strDBFromAPI.IndexOf("=") + 1;
                    string strGetDBHostName = strDBFromAPI.Substring(len);

                    if (strGetDBHostName.ToUpper().Contains("(LOCAL)"))
                    {
                        DatabaseHostIp = "127.0.0.1";
                    }
                    else
                    {
                        // This match is case-sensitive; removing the instance suffix turns
                        // "dbhost\CITRIX_METAFRAME" into "dbhost" before the IP lookup.
                        if (strGetDBHostName.Contains("\\CITRIX_METAFRAME"))
                        {
                            strGetDBHostName = strGetDBHostName.Replace("\\CITRIX_METAFRAME", "");
                        }
                        var dbhIP = _xapCaller.CallPowershell(_commandFactory.GetDatabaseIp(strGetDBHostName), false);
                        // The IP is the first output object as a string, or null if the lookup
                        // returns nothing.
                        DatabaseHostIp = dbhIP.Select(ipString => ipString.ToString()).FirstOrDefault();

                    }
                }

            }
            
            // The RDP port query runs before the farm query, as arguments are evaluated left to
            // right.
            return _mapper.map(subnodeKey, getServer,_powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.RDPPort(), false)),
                _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.Farm(), false)),DatabaseHostIp, hostFQDN);
        }
    }
}
