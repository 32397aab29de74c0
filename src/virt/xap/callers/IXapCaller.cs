/*
 * Contract for invoking commands: a named command with arguments and a snapin, a XenAppCommand run
 * through PowerShell or as an executable, and a connectivity check that uses a properties
 * extractor.
 */
using System.Management.Automation;
using System.Collections.ObjectModel;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.callers {
    public interface IXapCaller {
        Collection<PSObject> Call(string command, string[] args, string snapin);
        Collection<PSObject> CallPowershell(XenAppCommand command, bool suppressLogging = false);
        /// <summary>
        /// When callers omit it, the timeout is 5000.
        /// </summary>
        bool CallExecutable(XenAppCommand command, int timeout = 5000);
        bool CheckConnectivity(XenAppCommand command, IPowerShellPropertiesExtractor propertiesExtractor);
    }
}
