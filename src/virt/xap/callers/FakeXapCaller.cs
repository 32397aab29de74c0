using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Management.Automation;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.callers.real;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.core;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;
using Console = System.Console;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;


namespace com.ibm.taltavel.agent.valmenia.virt.xap.callers
{
    public class FakeXapCaller : IXapCaller
    {
        private readonly IFakeCommandParser _fakeCommandParser;
        private readonly IFakePowerShellCreator _fakePowerShellCreator;
        readonly IApplicationLogger _applicationLogger;
        readonly PowerShellCommandCache _powerShellCommandCache;
        /// <summary>
        /// Starts true, so commands run before the first connectivity check; only CheckConnectivity
        /// changes it.
        /// </summary>
        private bool _online = true;

        [Inject]
        public FakeXapCaller(IFakeCommandParser fakeCommandParser, IFakePowerShellCreator fakePowerShellCreator, IApplicationLogger logger,
            PowerShellCommandCache powerShellCommandCache)
        {
            _fakeCommandParser = fakeCommandParser;
            _fakePowerShellCreator = fakePowerShellCreator;
            _applicationLogger = logger;
            _powerShellCommandCache = powerShellCommandCache;
        }

        public Collection<PSObject> Call(string command, string[] args, string snapin)
        {
            // Single quotes in the command and in each argument are backslash-escaped before being
            // embedded in the quoted script invocation.
            var escapedCommand = command.Replace("'", "\\'");
            var escapedArguments = args.Select(arg => arg.Replace("'", "\\'"));
            // The trailing 2>&1 merges the script's error stream into the captured output, so on
            // failure the logged message includes what the script printed there.
            var commandString = "/c \"ruby specs\\helpers\\fake_powershell\\powershell_executer.rb \\\"" +
                                escapedCommand + " " + string.Join(" ", escapedArguments) + "\\\"\" 2>&1";
            var startInfo = new ProcessStartInfo("cmd", commandString);
            var process = new Process();
            startInfo.RedirectStandardOutput = true;
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            process.StartInfo = startInfo;
            process.Start();
            // Output is read to the end before WaitForExit, so the child cannot block on a full
            // output buffer.
            var result = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            var err = process.ExitCode;
            process.Close();
            if (err != 0)
            {
                _applicationLogger.error(string.Format("Unable to run command: [{0} {1}]. {2}", command, string.Join(" ", args), result));
                return new Collection<PSObject>();
            }

            // A colon marks a property-style listing; anything else is one bare value, and blank
            // output gives an empty collection.
            if (!result.Contains(":"))
            {
                var psObject = _fakePowerShellCreator.createSimple(result);
                var col = new Collection<PSObject>();
                if(psObject != null)
                    col.Add(psObject);

                return col;
            }
            return _fakeCommandParser.ParseStandardOut(result);
        }


        /// <summary>
        /// Unlike the real caller, this always reruns the command and bypasses the cache. A
        /// DataStoreConnectionFailure of 0 or less means online; a positive number, a non-numeric
        /// value or a missing property all set offline.
        /// </summary>
        public bool CheckConnectivity(XenAppCommand command, IPowerShellPropertiesExtractor propertiesExtractor)
        {
            var result = Call(command.Command, command.Arguments, command.SnapIn);
            var parsedResult = propertiesExtractor.extractFirst(result);
            var dataStoreFailure = parsedResult.SafelyGet("DataStoreConnectionFailure");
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
            _applicationLogger.error("Online: " + _online);
            return _online;
        }

        public Collection<PSObject> CallPowershell(XenAppCommand command, bool suppressLogging = false)
        {
            // While the last connectivity check failed, every call returns an empty collection
            // without running or caching anything.
            if (!_online)
            {
                return new Collection<PSObject>();
            }

            if (!_powerShellCommandCache.HasValueFor(command))
            {
                var result = Call(command.Command, command.Arguments, command.SnapIn);
                _powerShellCommandCache.SetValueFor(command, result);
            }
            return _powerShellCommandCache.GetValueFor(command);
        }


        /// <summary>
        /// On a cache hit no process runs and exitCode keeps its initial -1, so the result is
        /// false; true needs a fresh run that exits with 0.
        /// </summary>
        public bool CallExecutable(XenAppCommand command, int timeout = 5000)
        {
            var exitCode = -1;
            var pipelineResult = new Collection<PSObject>();
            if (!_powerShellCommandCache.HasValueFor(command))
            {

                var escapedCommand = command.Command.Replace("'", "\\'");
                var escapedArguments = "";
                var commandString = "/c \"ruby specs\\helpers\\fake_powershell\\powershell_executer.rb \\\"" +
                                    escapedCommand + " " + escapedArguments + "\\\"\"";
                var startInfo = new ProcessStartInfo("cmd", commandString);
                var process = new Process();
                startInfo.RedirectStandardOutput = true;
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;
                process.StartInfo = startInfo;
                process.Start();
                var result = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                exitCode = process.ExitCode;
                process.Close();
                var col = new Collection<PSObject>();

                if (!result.Contains(":"))
                {
                    var psObject = _fakePowerShellCreator.createSimple(result);
                    if (psObject != null)
                    {
                        col.Add(psObject);
                    }

                }
                else
                {
                    col = _fakeCommandParser.ParseStandardOut(result);
                }
                // The parsed output is cached even when the exit code is nonzero.
                _powerShellCommandCache.SetValueFor(command, col);
            }
            return exitCode == 0;
        }
    }
}
