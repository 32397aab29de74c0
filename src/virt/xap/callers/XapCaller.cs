/*
 * Runs commands against the live shell, sharing the wrapper's cached runspaces and a time-limited
 * result cache. CheckConnectivity runs the connectivity command through the cache and sets the
 * online flag. CallPowershell returns an empty collection while that flag is false, and otherwise
 * serves results from the cache or refills it. CallExecutable launches a program through a
 * generated script with a timeout and reads its exit code from the script's output, while Call
 * opens a one-off runspace for each invocation.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.callers.real;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.callers
{
    public class XapCaller : IXapCaller
    {
        readonly IApplicationLogger _applicationLogger;
        readonly PowerShellWrapper _powerShellWrapper;
        readonly PowerShellCommandCache _powerShellCommandCache;
        /// <summary>
        /// Starts true, so CallPowershell works before any connectivity check; only
        /// CheckConnectivity updates it.
        /// </summary>
        private bool _online = true;

        [Inject]
        public XapCaller(IApplicationLogger applicationLogger, PowerShellWrapper powerShellWrapper, PowerShellCommandCache powerShellCommandCache)
        {
            _applicationLogger = applicationLogger;
            _powerShellWrapper = powerShellWrapper;
            _powerShellCommandCache = powerShellCommandCache;
        }

        public Collection<PSObject> Call(string commandString, string[] args, string snapin)
        {
            var runspace = RunspaceFactory.CreateRunspace(InitialSessionState.CreateDefault());
            try
            {
                PSSnapInException warning = null;
                if (snapin != null)
                {
                    // A null snap-in skips loading; a snap-in warning is only logged, and the
                    // runspace still opens.
                    runspace.InitialSessionState.ImportPSModule(snapin);
                    if (warning != null)
                    {
                        _applicationLogger.error("An exception was returned when adding snapin " + snapin + " : " + warning.Message);
                    }
                }
                runspace.Open();

                var pipeline = runspace.CreatePipeline();
                // The second Command argument marks the text as a script, so the shell parses the
                // arguments joined after the name.
                var command = new Command(commandString + " " + string.Join(" ", args), true);
                pipeline.Commands.Add(command);

                _applicationLogger.debug(string.Format("run command: [{0} {1}]", commandString, string.Join(" ", args)));
                var result = pipeline.Invoke();
                pipeline.Dispose();
                return result;
            }
            catch (Exception e)
            {
                _applicationLogger.error(string.Format("Unable to run command: [{0} {1}]. {2}", commandString, string.Join(" ", args), e.Message));
                return new Collection<PSObject>();
            }
            finally
            {
                // The close runs in finally, on both success and failure, and is asynchronous, so
                // the method returns without waiting for it to finish.
                runspace.CloseAsync();
            }
        }

        public bool CheckConnectivity(XenAppCommand command, IPowerShellPropertiesExtractor propertiesExtractor)
        {
            var result = new Collection<PSObject>();
            // A cached result still within its time to live is reused, so repeated checks do not
            // rerun the command.
            if (!_powerShellCommandCache.HasValueFor(command))
            {
                result = _powerShellWrapper.RunPipeline(_powerShellWrapper.GetPipelineFor(command), false);
                _powerShellCommandCache.SetValueFor(command, result);
            }
            result = _powerShellCommandCache.GetValueFor(command);
            var parsedResult = propertiesExtractor.extractFirst(result);
            var dataStoreFailure = parsedResult.SafelyGet("DataStoreConnectionFailure");
            // A DataStoreConnectionFailure of 0 or less means online; a positive number,
            // non-numeric text or a missing property sets offline. For example, "0" gives true and
            // "1" gives false.
            if (dataStoreFailure != null)
            {
                var status = 0;
                var success = Int32.TryParse(dataStoreFailure.ToString(), out status);
                if (success)
                {
                    _online = status <= 0;
                }
                else
                {
                    _online = false;
                }
            }
            else
            {
                _online = false;
            }
            return _online;
        }

        public Collection<PSObject> CallPowershell(XenAppCommand command, bool suppressLogging = false)
        {
            // While offline, returns empty without running or caching the command.
            if (!_online)
            {
                return new Collection<PSObject>();
            }

            if (!_powerShellCommandCache.HasValueFor(command))
            {
                var result = _powerShellWrapper.RunPipeline(_powerShellWrapper.GetPipelineFor(command), suppressLogging);
                _powerShellCommandCache.SetValueFor(command, result);
            }
            return _powerShellCommandCache.GetValueFor(command);
        }

        public bool CallExecutable(XenAppCommand command, int timeout = 5000)
        {
            var exitCode = -1;
            var result = new Collection<PSObject>();
            // Set when building or running the script throws; the cache read is then skipped, so
            // the result stays false.
            bool runFailed = false;
            string script = command.Command;

            if (!_powerShellCommandCache.HasValueFor(command))
            {
                var runspace = RunspaceFactory.CreateRunspace();
                try
                {
                    var pipeline = _powerShellWrapper.GetPipeline();
                    // The script starts the program hidden, waits up to timeout milliseconds,
                    // kills it if it is still running and returns its exit code.
                    string commandText = "\r\n" +
                        "                        $p = new-object System.Diagnostics.Process\r\n" +
                        "                        $p.StartInfo = new-object System.Diagnostics.ProcessStartInfo\r\n" +
                        "                        $exitcode = $false      \r\n" +
                        "                        $p.StartInfo.FileName = \"" + script + "\"\r\n" +
                        "                        $p.StartInfo.Arguments = ''\r\n" +
                        "                        $p.StartInfo.UseShellExecute = $true\r\n" +
                        "                        $p.StartInfo.WindowStyle = 1; #hidden.  Comment out this line to show output in separate console\r\n" +
                        "                        $null = $p.Start()\r\n" +
                        "                        $p.WaitForExit(" + timeout + ")\r\n" +
                        "                        if ($p.HasExited -eq $false) {$p.Kill()}\r\n" +
                        "                        $exitcode = $p.ExitCode\r\n" +
                        "                        $p.Dispose()    \r\n" +
                        "                        return $exitcode";

                    pipeline.Commands.AddScript(commandText);
                    result = _powerShellWrapper.RunPipeline(pipeline, false);
                    pipeline.Dispose();
                    // Results are cached even for a nonzero exit code, so a failed run is not
                    // retried within the time to live.
                    _powerShellCommandCache.SetValueFor(command, result);
                }
                catch (Exception ex)
                {
                    _applicationLogger.error(string.Format("Unable to run command: [{0}]. {1}", script, ex.Message));
                    runFailed = true;
                }
                finally
                {
                    runspace.CloseAsync();
                }
            }

            if (!runFailed)
            {
                result = _powerShellCommandCache.GetValueFor(command);

                // The unassigned boolean from WaitForExit is the script's first output and the
                // exit code its second, so only an Int32 at index 1 counts. For example, [True, 0]
                // returns true, while [True, 3] or a single item returns false.
                if ((result.Count > 1) && (result[1] != null) && result[1].TypeNames.Contains("System.Int32"))
                    exitCode = (int)result[1].ImmediateBaseObject;
            }
            return (exitCode == 0); 
        }
    }
}
