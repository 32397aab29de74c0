/*
 * Runs commands on long-lived shell runspaces: one without a snap-in and one with the single
 * supported snap-in, each created and opened on first use and then reused. GetPipelineFor records
 * the command text and builds a pipeline on the matching runspace. RunPipeline invokes it under a
 * lock on that runspace and turns any exception into an empty collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Resources;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.callers.real
{
    public class PowerShellWrapper
    {
        readonly IApplicationLogger _applicationLogger;
        /// <summary>
        /// Holds the text of the most recent GetPipelineFor call; RunPipeline uses it only in its
        /// error message.
        /// </summary>
        string local_command;

        public PowerShellWrapper(IApplicationLogger applicationLogger)
        {
            _applicationLogger = applicationLogger;
        }

        public virtual Pipeline GetPipelineFor(XenAppCommand command)
        {
            local_command = command.Command + " " + string.Join(" ", command.Arguments);
            return GetRunspaceFor(command.SnapIn).CreatePipeline(command.Command + " " + string.Join(" ", command.Arguments));
        }

        public virtual Pipeline GetPipeline()
        {
            return GetRunspaceFor("").CreatePipeline();
        }

        public virtual Collection<PSObject> RunPipeline(Pipeline pipeline, bool suppressLogging)
        {
    	    Collection<PSObject> results; 

            try
            {
                // Locking on the runspace lets only one pipeline run at a time on each shared
                // runspace.
                lock (pipeline.Runspace)
                {
                    results = pipeline.Invoke();
                    pipeline.Dispose();
                    return results;
                }
            }
            catch (Exception e)
            {
                pipeline.Dispose();
                if (!suppressLogging)
                {
                    _applicationLogger.error("Exception thrown during pipeline invocation of command " + local_command + "\n" + e.Message);
                }
            	return new Collection<PSObject>();
            }
        }

        Runspace GetRunspaceFor(string snapInName)
        {
            if (String.IsNullOrWhiteSpace(snapInName))
            {
                // The first call creates and opens the runspace, and later calls return the same
                // instance.
                if (NoSnapinRunspace == null)
                {
                    var runspace = RunspaceFactory.CreateRunspace();
                    runspace.Open();
                    NoSnapinRunspace = runspace;
                }
                return NoSnapinRunspace;
            }

            if (snapInName == "Citrix.XenApp.Commands")
            {
                if (XenAppSnapinRunspace == null)
                {
                    var runspace = RunspaceFactory.CreateRunspace(InitialSessionState.CreateDefault());
                    PSSnapInException warning = null;
                    runspace.InitialSessionState.ImportPSModule(snapInName);
                    // A snap-in warning is only logged; the runspace is still opened and cached.
                    if (warning != null)
                    {
                        _applicationLogger.error("An exception was returned when adding snapin " + snapInName + " : " + warning.Message);
                    }
                    runspace.Open();
                    XenAppSnapinRunspace = runspace;
                }
                return XenAppSnapinRunspace;
            }

            // Any other snap-in name throws here, outside RunPipeline's try block, so the
            // exception reaches whoever called GetPipelineFor.
            throw new NotImplementedException("Support for the snapin " + snapInName + " has not been implemented. Use Citrix.XenApp.Commands.");
        }

        public Runspace NoSnapinRunspace { get; set; }

        public Runspace XenAppSnapinRunspace { get; set; }

    }
}
