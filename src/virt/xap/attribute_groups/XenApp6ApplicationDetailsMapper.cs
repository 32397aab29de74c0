/*
 * Converts the published applications of one server into records, one per application. Each record
 * combines the application's own properties and load with values shared by every record: server
 * name and zone, farm name, server load and its evaluator. Session dictionaries are scanned for
 * each application to count matching sessions. Every record is built by appending values in the
 * column order listed in the comment above map, and it is kept only when the record helper reports
 * more than the essential attributes, so the returned set can be empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6ApplicationDetailsMapper : IXenApp6ApplicationDetailsMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;
        /// <summary>
        /// Supplies the baseline column and decides which finished records are kept.
        /// </summary>
        private readonly IAttributeGroupRecordHelper _attributeGroupRecordHelper;

        [Inject]
        public XenApp6ApplicationDetailsMapper(IAttributeGroupDataProvider attributeGroupDataProvider, IAttributeGroupRecordProvider attributeGroupRecordProvider, IApplicationLogger applicationLogger, IAttributeGroupRecordHelper attributeGroupRecordHelper)
        {
            _attributeGroupDataProvider = attributeGroupDataProvider;
            _attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
            _attributeGroupRecordHelper = attributeGroupRecordHelper;
        }

        //XA_ServerName	XA_FarmName	XA_ZoneName	WinApiPresent	XA_ApplicationType	XA_DisplayName	XA_Description	XA_FolderPath	
        //XA_BrowserName	XA_Enabled	XA_NumberPerUser	XA_HideWhenDisabled	XA_ContentAddress	XA_CommandLineExecutable	XA_WorkingDirectory
        // 	XA_ProfileLocation	XA_ProfileProgramName	XA_ProfileProgramArguments	XA_AnonymousConnectionsAllowed	XA_ClientFolder	
        //XA_AddToClientStartMenu XA_StartMenuFolderPath	XA_AddToClientDesktop	XA_ConnectionsThroughAccessGatewayAllowed	XA_OtherConnectionsAllowed
        // 	XA_AccessSessionConditionsEnabled	XA_AccessSessionConditions	XA_InstanceLimit	XA_MultipleInstancesPerUserAllowed	XA_CpuPriorityLevel
        // 	XA_AudioType	XA_AudioRequired	XA_SslConnectionEnabled	XA_EncryptionLevel	XA_EncryptionRequired	XA_WaitOnPrinterCreation
        // 	XA_WindowType	XA_ColorDepth	XA_TitleBarHidden	XA_MaximizedOnStartup	XA_OfflineAccessAllowed	XA_CachingOption	
        //XA_AlternateProfiles	XA_RunAsLeastPrivilegedUser	XA_ApplicationUserLoad	XA_ApplicationLoadEvaluator	XA_ServerLoad	XA_ServerLoadEvaluator	XBA_SDK_Present			

        public IAttributeGroupData map(string hostname, Dictionary<string, object> xaServerDictionary, Dictionary<string, object> farmDictionary, Dictionary<string, object> serverLoadDictionary, Dictionary<string, object> serverLoadEvaluator, Collection<Dictionary<string, object>> xaSessionDictionaries, Collection<Tuple<Dictionary<string, object>, Dictionary<string, object>>> applications)
        {
            // Records follow the order of the applications collection; the server, farm, load and
            // session inputs are only read, and are shared by all of them.
            _applicationLogger.debug(string.Format("XenApp6ApplicationDetailsMapper.map({0})", hostname));
            // One data set collects every kept record and is returned even when nothing is added.
            IAttributeGroupData attributeGroupData = _attributeGroupDataProvider.get();

            // Each append's position matters: server, farm and zone come first, the helper's
            // baseline fills the slot the header lists as WinApiPresent, and every later value
            // must stay aligned with its header column, so adding or removing one append shifts
            // all that follow.
            foreach (Tuple<Dictionary<string, object>, Dictionary<string, object>> application in applications)
            {
                // Item1 holds the application's configuration properties, read by name below.
                Dictionary<string, object> propertiesDictionary = application.Item1;
                // Item2 holds the application's own load figures, used only for the two
                // application load columns near the end.
                Dictionary<string, object> applicationLoadDictionary = application.Item2;

                //Begin new record
                IAttributeGroupRecord attributeGroupRecord = _attributeGroupRecordProvider.get();

                //Determine number of users connected to the application
                string browserName = propertiesDictionary.SafelyGet("BrowserName") as string;
                // Counts sessions whose BrowserName, as a string, equals this application's, and a
                // session without one compares as the empty string; for example, session names
                // "Word", "Word" and none against an application named "Word" give 2. If the
                // application has no BrowserName the count is 0, since Equals(null) is false. This
                // count fills the NumberPerUser column, and the sessions are scanned once per
                // application, so xaSessionDictionaries must not be null.
                int xaAppConnectedUsersCount = xaSessionDictionaries.Select(sessionDictionary => sessionDictionary.SafelyGet("BrowserName")).Select(sessionRecord => sessionRecord == null ? "" : sessionRecord.ToString()).Count(sessionBrowserName => sessionBrowserName.Equals(browserName));

                // == General Attributes ==
                //Server name
                attributeGroupRecord.addString(xaServerDictionary.SafelyGet("ServerName"));

                //farm name
                attributeGroupRecord.addString(farmDictionary.SafelyGet("FarmName"));

                //zone
                attributeGroupRecord.addString(xaServerDictionary.SafelyGet("ZoneName"));

                // Add "DOES API" baseline: true/false
                _attributeGroupRecordHelper.AddBaseline(attributeGroupRecord);

                // Application Type: 
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("ApplicationType"));

                // Display Name:
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("DisplayName"));

                //Add description
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("Description"));

                // Add folder path
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("FolderPath"));

                // Add browser name
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("BrowserName"));

                // Add app enabled
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("Enabled"));

                // Add number per user
                attributeGroupRecord.addNumber(xaAppConnectedUsersCount.ToString());

                // Add hide app when disabled
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("HideWhenDisabled"));

                // Add content address
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("ContentAddress"));


                // == Behavior Attributes ==

                //Add command line exe
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("CommandLineExecutable"));

                //Add working directory
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("WorkingDirectory"));

                //Add profile location
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("ProfileLocation"));

                //Add profile program name
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("ProfileProgramName"));

                //Add profile program arguments
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("ProfileProgramArguments"));

                //Add anonymous connections allowed
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("AnonymousConnectionsAllowed"));

                //Add client folder
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("ClientFolder"));

                //Add add to client start menu
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("AddToClientStartMenu"));

                //Add start menu folder name
                var xaAddToClientStartMenu = propertiesDictionary.SafelyGet("AddToClientStartMenu");
                // The start menu folder is read only when AddToClientStartMenu prints as "True",
                // as a boolean true does; otherwise null is appended so that the column count
                // stays the same.
                if (xaAddToClientStartMenu != null && xaAddToClientStartMenu.ToString() == "True")
                {
                    attributeGroupRecord.addString(propertiesDictionary.SafelyGet("StartMenuFolder"));
                }
                else
                {
                    // Skipping this append would shift every later value one column left.
                    attributeGroupRecord.addString(null);
                }

                //Add add to client desktop
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("AddToClientDesktop"));

                //Add connections through AG allowed
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("ConnectionsThroughAccessGatewayAllowed"));

                //Add other connections allowed
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("OtherConnectionsAllowed"));

                //Add Access sessions conditions enabled
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("AccessSessionConditionsEnabled"));

                //Handle nested Access Session Conditions
                var xaAccessSessionConditionsEnbabled = propertiesDictionary.SafelyGet("AccessSessionConditionsEnabled");
                // Access session conditions follow the same rule: they are written only when the
                // enabled flag prints as "True", and any other value, including a missing one,
                // leaves an empty slot.
                if (xaAccessSessionConditionsEnbabled != null && xaAccessSessionConditionsEnbabled.ToString() == "True")
                {
                    attributeGroupRecord.addString(propertiesDictionary.SafelyGet("AccessSessionConditions"));
                }
                else
                {
                    // This keeps the InstanceLimit value that follows in its own column.
                    attributeGroupRecord.addString(null);
                }

                //Add instance limit
                attributeGroupRecord.addNumber(propertiesDictionary.SafelyGet("InstanceLimit"));

                //Add multiple instances per user allowed
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("MultipleInstancesPerUserAllowed"));

                //Add cpu priority level
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("CpuPriorityLevel"));

                //Add audio type
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("AudioType"));

                //Add audio required
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("AudioRequired"));

                //Add SSL connection enabled
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("SslConnectionEnabled"));

                //Add encryption level
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("EncryptionLevel"));

                //Add encryption required
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("EncryptionRequired"));

                //Add wait on printer creation
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("WaitOnPrinterCreation"));

                //Add window type
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("WindowType"));

                //Add color depth
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("ColorDepth"));

                //Add title bar hidden
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("TitleBarHidden"));

                //Add maximized on startup
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("MaximizedOnStartup"));

                //Add offline access allowed
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("OfflineAccessAllowed"));

                //Add caching option
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("CachingOption"));

                //Add alternate profiles
                attributeGroupRecord.addString(propertiesDictionary.SafelyGet("AlternateProfiles"));

                //Add run as least privileged user
                attributeGroupRecord.addBoolean(propertiesDictionary.SafelyGet("RunAsLeastPrivilegedUser"));

                //Data not clear between Load, Load Evaluator, Server Load and Server load evaluator:
                attributeGroupRecord.addNumber(applicationLoadDictionary.SafelyGet("ApplicationUserLoad")); //Application user load
                // The application's evaluator name comes from the per-application load dictionary,
                // while the two values below come from server-wide dictionaries and repeat
                // unchanged in every record.
                attributeGroupRecord.addString(applicationLoadDictionary.SafelyGet("LoadEvaluatorName")); //Application load evaluator

                attributeGroupRecord.addNumber(serverLoadDictionary.SafelyGet("Load")); //Server load   
                // Uses the same LoadEvaluatorName key as the application column, but reads it from
                // the separate server evaluator dictionary, so the two inputs must not be swapped.
                attributeGroupRecord.addString(serverLoadEvaluator.SafelyGet("LoadEvaluatorName")); //Server load evaluator

                //Determine if we have only the basic record filled out, and if so, discard it
                if (_attributeGroupRecordHelper.ContainsMoreThanEssentialAttributes(attributeGroupRecord))
                {
                    // Only records that pass the helper's check are added; the others are dropped
                    // without logging.
                    attributeGroupData.add(attributeGroupRecord);
                }
            }

            // The set is empty when applications is empty or every record was dropped.
            return attributeGroupData;
        }
    }
}
