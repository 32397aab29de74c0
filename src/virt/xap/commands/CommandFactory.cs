/*
 * Produces XenAppCommand descriptions that a caller hands to an executor: command text, argument
 * list, snap-in to load, cache lifetime and whether one or many result objects are expected. The
 * factory runs PowerShell itself only to find out the server version and role. The constructor
 * reads the health-monitoring service's install path from the registry once, to locate the test
 * executables. Counter commands first create a RegistryReader on demand and pass their category
 * names through it. Version-dependent commands call GetVersionAndConfiguration, which queries the
 * server through the injected caller and caches the result; chooseParameter then picks the
 * argument set for 6.0, for a 6.5 controller or for a 6.5 session host.
 */
using System;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.commands
{
    public class CommandFactory : ICommandFactory
    {
        /// <summary>
        /// Used only to build the RegistryReader in GetTranslations.
        /// </summary>
        private readonly IApplicationLogger _applicationLogger;

        /// <summary>
        /// Turns the first PowerShell result object into a property dictionary, which
        /// GetVersionAndConfiguration inspects for a count and for the ElectionPreference key.
        /// </summary>
        private readonly IPowerShellPropertiesExtractor _powerShellPropertiesExtractor;
        private readonly IRegistryWrapper _registryWrapper;
        /// <summary>
        /// Folder prefix for the Executable_* commands, fixed in the constructor; it is an empty
        /// string when the service path is not in the registry.
        /// </summary>
        private readonly string _testCommandsDirectory;
        private readonly IXapCaller _xapCaller;
        /// <summary>
        /// True only when version detection found 6.5 and ElectionPreference is "WorkerMode"; it
        /// selects the session-host argument sets.
        /// </summary>
        private bool _65sessionHost;
        /// <summary>
        /// Stays null until GetTranslations runs, so every counter command must call
        /// GetTranslations before using it.
        /// </summary>
        private RegistryReader _registryReader;
        private bool _translationsDone;
        /// <summary>
        /// Set only after detection finishes, so an exception thrown by a PowerShell call leaves it
        /// false and the next version-dependent command retries detection.
        /// </summary>
        private bool _versionAndConfigDone;
        /// <summary>
        /// "6.0" or "6.5" once detection has run; before that it is empty, which makes
        /// chooseParameter return null.
        /// </summary>
        private string _version = "";

        [Inject]
        public CommandFactory(IXapCaller xapCaller, IPowerShellPropertiesExtractor powerShellPropertiesExtractor,
            IApplicationLogger applicationLogger, IRegistryWrapper registryWrapper)
        {
            _xapCaller = xapCaller;
            _powerShellPropertiesExtractor = powerShellPropertiesExtractor;
            _applicationLogger = applicationLogger;
            _registryWrapper = registryWrapper;

            // The service ImagePath may be quoted and holds the executable's full path; a null
            // result is carried through the null-conditional calls below.
            var path =
                _registryWrapper.getRegExpandSz(
                    "HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Services\\CitrixHealthMon", "ImagePath", null);
            // Quotes are stripped first so the folder prefix built below has none around or inside
            // it.
            path = path?.Replace("\"", "");
            // Replacing the executable file name with the test subfolder turns, for example,
            // C:\X\HCAService.exe into C:\X\Tests\ followed by the vendor folder, ending in a
            // backslash so file names can be appended directly.
            var directory = path?.Replace("HCAService.exe", "Tests\\Citrix\\");
            _testCommandsDirectory = directory ?? "";
        }

        /// <summary>
        /// Returns one of three prebuilt argument arrays. Callers must run
        /// GetVersionAndConfiguration first, because that method always sets _version to "6.0" or
        /// "6.5", and only those two values reach a non-null result.
        /// </summary>
        private string[] chooseParameter(string[] arg60, string[] arg65controller, string[] arg65sessionHost)
        {
            if (_version.Equals("6.0"))
            {
                return arg60;
            }
            if (_version.Equals("6.5"))
            {
                if (_65sessionHost)
                {
                    return arg65sessionHost;
                }
                return arg65controller;
            }
            return null;
        }

        /// <summary>
        /// Escapes text for a PowerShell single-quoted literal by doubling each quote, so a'b
        /// becomes a''b; null stays null.
        /// </summary>
        private static string quoteSingle(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Escapes text for a PowerShell double-quoted string with the backtick escape character.
        /// </summary>
        private static string quoteDouble(string value)
        {
            // Backticks are doubled first so the backticks added for quotes and dollars are not
            // doubled again; for example a$b"c becomes a`$b`"c, which stops variable expansion.
            return value?.Replace("`", "``").Replace("\"", "`\"").Replace("$", "`$");
        }

        /// <summary>
        /// Creates the RegistryReader at most once per factory instance, on first use by any
        /// counter command.
        /// </summary>
        private void GetTranslations()
        {
            if (!_translationsDone)
            {
                _registryReader = new RegistryReader(_applicationLogger, new RegistryWrapper());
                _translationsDone = true;
            }
        }

        private void GetVersionAndConfiguration()
        {
            if (_versionAndConfigDone)
            {
                return;
            }

            // Runs the GetVersion command synchronously through the caller; a non-empty first
            // result means the remoting service was found.
            var version =
                _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(GetVersion(), false));
            // Any property in the first result counts as found; an empty dictionary is read as
            // version 6.0.
            if (version.Count > 0)
            {
                _version = "6.5";
                // On 6.5 the local server's configuration is read to find its role; a missing
                // ElectionPreference key leaves the server treated as a controller.
                var config = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(ConfigurationCheck(),
                    false));
                // The interpolation turns whatever SafelyGet returns into a string, so the empty
                // check below applies to that string form.
                var electionPreference =
                    $"{DictionaryHelpers.SafelyGet(config, "ElectionPreference")}";
                if (!string.IsNullOrEmpty(electionPreference))
                {
                    // The comparison is exact and case-sensitive: any other value, such as
                    // "workermode", selects the controller arguments.
                    if (electionPreference.Equals("WorkerMode"))
                    {
                        _65sessionHost = true;
                    }
                }
            }
            else
            {
                _version = "6.0";
            }

            _versionAndConfigDone = true;
        }

        /// <summary>
        /// Flattens a multi-line script into one line. Every statement in GetCpuTime's script ends
        /// in a semicolon or sits inside braces, so replacing line breaks with spaces keeps the
        /// statements apart.
        /// </summary>
        private string removeLineBreaks(string heredoc)
        {
            var commandString = heredoc.Trim();
            commandString = commandString.Replace('\n', ' ');
            commandString = commandString.Replace('\r', ' ');
            return commandString;
        }

        /// <summary>
        /// Used only internally during version detection; the five-minute TimeToLive has no effect
        /// on that call because it is run directly.
        /// </summary>
        private XenAppCommand ConfigurationCheck()
        {
            return new XenAppCommand
            {
                Command = "Get-XAServer",
                Arguments = new[] {"-localhostonly"},
                SnapIn = "Citrix.XenApp.Commands",
                TimeToLive = new TimeSpan(0, 0, 5, 0),
                ValueType = ValueType.SINGLE
            };
        }

        /// <summary>
        /// Reads every processor counter for the _total instance and expands the samples into
        /// separate objects, which is why ValueType is MULTIPLE.
        /// </summary>
        public XenAppCommand CpuUsageCounter()
        {
            GetTranslations();
            // The category name is embedded inside single quotes unescaped, so a translation
            // containing a single quote would end the literal early.
            var counter = $"'\\{_registryReader.GetTranslatedString("Processor")}(_total)\\*' | select -expandproperty CounterSamples";

            return new XenAppCommand
            {
                Command = "Get-Counter",
                Arguments = new[] {counter},
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 0, 2, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// The four Executable_* commands share one shape: the full path of a test program with a
        /// single empty argument, no snap-in and a five-minute cache.
        /// </summary>
        public XenAppCommand Executable_CheckTermSrv()
        {
            return new XenAppCommand
            {
                Command = _testCommandsDirectory + "CheckTermSrv.exe",
                Arguments = new[] {""},
                SnapIn = "",
                TimeToLive = new TimeSpan(0, 0, 5, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        public XenAppCommand Executable_ICAListener()
        {
            return new XenAppCommand
            {
                Command = _testCommandsDirectory + "ICAListener.exe",
                Arguments = new[] {""},
                SnapIn = "",
                TimeToLive = new TimeSpan(0, 0, 5, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        public XenAppCommand Executable_IMATest()
        {
            return new XenAppCommand
            {
                Command = _testCommandsDirectory + "IMATest.exe",
                Arguments = new[] {""},
                SnapIn = "",
                TimeToLive = new TimeSpan(0, 0, 5, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        public XenAppCommand Executable_RequestTicket()
        {
            return new XenAppCommand
            {
                Command = _testCommandsDirectory + "RequestTicket.exe",
                Arguments = new[] {""},
                SnapIn = "",
                TimeToLive = new TimeSpan(0, 0, 5, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// TimeSpan(0, 1, 0, 0) is days, hours, minutes, seconds, so this result is cached for one
        /// hour.
        /// </summary>
        public XenAppCommand Farm()
        {
            return new XenAppCommand
            {
                Command = "gwmi",
                Arguments = new[] {"-namespace", "root\\Citrix", "-class Citrix_Farm"},
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 1, 0, 0),
                ValueType = ValueType.SINGLE
            };
        }

        /// <summary>
        /// Takes one snapshot of every process's CPU time and Id, then emits one object per process
        /// whose CPU is greater than zero, all stamped with the same UpdateTime.
        /// </summary>
        public XenAppCommand GetCpuTime()
        {
            // The unary comma in += ,$_.CPU appends each value as one element, keeping the two
            // arrays aligned by index so $Id[$i] and $InitialCPU[$i] describe the same process.
            var myCommand = @"$processCount=0;
                            $i=0;
                            $outputObject = @();
                            $InitialCPU = $null;
                            $Id = $null;
                            $processCount = 0;
                            $mytime = get-date;

                            get-process | ForEach-Object {$InitialCPU += ,$_.CPU; $Id += ,$_.id; $processCount++}; 

                            do { 
                              $tempObject = new-object PSObject;
                              $tempObject | add-member -type Noteproperty -Name Id -Value $Id[$i];
                              $tempObject | add-member -type Noteproperty -Name CPUTime -Value $InitialCPU[$i];
                              $tempObject | add-member -type Noteproperty -Name UpdateTime -Value $mytime;
  
                              if ($InitialCPU[$i] -gt 0) {
                                $outputObject += $tempObject;
                              }
                              $i++;
                            } until ($i -eq ($processCount));
                            $outputObject;";
            // Command holds the whole script and Arguments holds one empty string.
            return new XenAppCommand
            {
                Command = removeLineBreaks(myCommand),
                Arguments = new[] {""},
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 0, 2, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// Formats with the -f operator the first line of the given file that contains SERVER=,
        /// returning the whole line rather than only the value after the equals sign.
        /// </summary>
        public XenAppCommand GetDatabaseHostName(string fileLocation)
        {
            return new XenAppCommand
            {
                Command = "'{0}'",
                Arguments = new[] {$"-f ((get-content '{quoteSingle(fileLocation)}' | select-string -pattern 'SERVER=').ToString())"},
                SnapIn = null,
                TimeToLive = new TimeSpan(1, 0, 0, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// Resolves the name through DNS and returns only the first address, converted to text; the
        /// result is cached for one day.
        /// </summary>
        public XenAppCommand GetDatabaseIp(string hostname)
        {
            return new XenAppCommand
            {
                Command = $"[System.Net.Dns]::GetHostAddresses('{quoteSingle(hostname)}')[0].ToString()",
                Arguments = new[] {""},
                SnapIn = null,
                TimeToLive = new TimeSpan(1, 0, 0, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// Joins the local computer name and the forest name of the domain whose Status is OK with
        /// a dot, for example host1 and corp.example give host1.corp.example.
        /// </summary>
        public XenAppCommand GetFQDN()
        {
            return new XenAppCommand
            {
                Command = "'{0}.{1}'",
                Arguments =
                    new[]
                    {
                        "-f (gwmi -class Win32_ComputerSystem).Name, (gwmi -class Win32_NTDomain | where {$_.Status -eq 'OK'}).DnsForestName"
                    },
                SnapIn = "",
                TimeToLive = new TimeSpan(1, 0, 0, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// Reads the computer name from the env: drive and caches it for one day.
        /// </summary>
        public XenAppCommand GetHostname()
        {
            return new XenAppCommand
            {
                Command = "get-content",
                Arguments = new[] {"env:computername"},
                SnapIn = null,
                TimeToLive = new TimeSpan(1, 0, 0, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// Same shape as CpuUsageCounter, but the result is treated as SINGLE and cached for five
        /// minutes.
        /// </summary>
        public XenAppCommand GetLicensingCounter()
        {
            GetTranslations();
            var counter = $"'\\{_registryReader.GetTranslatedString("Citrix Licensing")}\\*' | select -expandproperty CounterSamples";

            return new XenAppCommand
            {
                Command = "Get-Counter",
                Arguments = new[] {counter},
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 0, 5, 0),
                ValueType = ValueType.SINGLE
            };
        }

        /// <summary>
        /// The counter path is built from two concatenated parts; the space before the pipe keeps
        /// the quoted path apart from the select step.
        /// </summary>
        public XenAppCommand GetSecureTicketCounter()
        {
            GetTranslations();
            var counter = $"'\\{_registryReader.GetTranslatedString("Secure Ticket Authority")}\\*' " +
                          "| select -expandproperty CounterSamples";

            return new XenAppCommand
            {
                Command = "Get-Counter",
                Arguments = new[] {counter},
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 0, 15, 0),
                ValueType = ValueType.SINGLE
            };
        }

        /// <summary>
        /// Lists every service, with no filter, and caches the list for one minute.
        /// </summary>
        public XenAppCommand GetService()
        {
            return new XenAppCommand
            {
                Command = "Get-Service",
                Arguments = new[] {""},
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 0, 1, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// The pipeline filter sits in the argument, so the result is the registered snap-in with
        /// that exact name, or nothing.
        /// </summary>
        public XenAppCommand GetSnapins()
        {
            return new XenAppCommand
            {
                Command = "Get-PsSnapin",
                Arguments = new[] {"-Registered | Where{ $_.Name -eq 'Citrix.XenApp.Commands'}"},
                SnapIn = null,
                TimeToLive = new TimeSpan(1, 0, 0, 0),
                ValueType = ValueType.MULTIPLE
            };
        }
        
        /// <summary>
        /// Loads the vendor snap-in and looks for the remoting service. GetVersionAndConfiguration
        /// treats a result as version 6.5 and no result as 6.0.
        /// </summary>
        private XenAppCommand GetVersion()
        {
            return new XenAppCommand
            {
                Command = "get-service",
                Arguments = new[] {" | where {$_.Name -eq 'CitrixXenAppCommandsRemoting'}"},
                SnapIn = "Citrix.XenApp.Commands",
                TimeToLive = new TimeSpan(1, 0, 0, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// The host name is single-quoted and escaped with quoteSingle before it goes into -server.
        /// </summary>
        public XenAppCommand GetWorkerGroups(string hostname)
        {
            return new XenAppCommand
            {
                Command = "Get-XAWorkerGroup",
                Arguments = new[] {$"-server '{quoteSingle(hostname)}'"},
                SnapIn = "Citrix.XenApp.Commands",
                TimeToLive = new TimeSpan(0, 0, 15, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// The host name is passed as a separate argument after -Computername, unquoted.
        /// </summary>
        public XenAppCommand IcaSessionDetails(string hostname)
        {
            return new XenAppCommand
            {
                Command = "gwmi",
                Arguments = new[] {"-class Win32_PerfRawData_CitrixICA_ICASession -Computername", hostname},
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 0, 2, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// The where filter keeps only the _Total instance of the networking counters.
        /// </summary>
        public XenAppCommand ImaNetworking()
        {
            return new XenAppCommand
            {
                Command = "gwmi",
                Arguments =
                    new[] {"-class Win32_PerfFormattedData_IMAService_CitrixIMANetworking | where {$_.Name -eq '_Total'}"},
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 0, 2, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// Raw memory counters, cached for two minutes.
        /// </summary>
        public XenAppCommand MemoryUsed()
        {
            return new XenAppCommand
            {
                Command = "gwmi",
                Arguments = new[] {"-class Win32_PerfRawData_PerfOS_Memory"},
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 0, 2, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        public XenAppCommand Metaframe()
        {
            return new XenAppCommand
            {
                Command = "gwmi",
                Arguments = new[] {"-class Win32_PerfRawData_MetaFrameXP_CitrixMetaFramePresentationServer"},
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 0, 1, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        public XenAppCommand MetaframeServer(string hostname)
        {
            return new XenAppCommand
            {
                Command = "gwmi",
                Arguments = new[] {"-namespace", "root\\Citrix", "-class Metaframe_Server -Computername", hostname},
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 0, 1, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// Keeps sessions whose SessionUser contains UserName= followed by exactly two characters
        /// and then a comma, and drops those whose SessionState matches 6.
        /// </summary>
        public XenAppCommand MetaframeSessionAnonymous(string hostname)
        {
            return new XenAppCommand
            {
                Command = "gwmi",
                Arguments =
                    new[]
                    {
                        "-namespace", "root\\Citrix", "-class Metaframe_Session -Computername", hostname,
                        "| where {$_.SessionUser -match 'UserName=.{2}[,]'} | where {$_.SessionState -notmatch 6}"
                    },
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 0, 1, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// Keeps only sessions whose SessionState equals 9.
        /// </summary>
        public XenAppCommand MetaframeSessionDown(string hostname)
        {
            return new XenAppCommand
            {
                Command = "gwmi",
                Arguments = new[]
                {
                    "-namespace", "root\\Citrix", "-class Metaframe_Session -Computername", hostname,
                    "| where {$_.SessionState -eq 9}"
                },
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 0, 1, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// Keeps sessions whose SessionUser has UserName= followed by two characters and then any
        /// character other than a comma, the opposite of the comma test in
        /// MetaframeSessionAnonymous.
        /// </summary>
        public XenAppCommand MetaframeSessionExplicit(string hostname)
        {
            return new XenAppCommand
            {
                Command = "gwmi",
                Arguments =
                    new[]
                    {
                        "-namespace", "root\\Citrix", "-class Metaframe_Session -Computername", hostname,
                        "| where {$_.SessionUser -match 'UserName=.{2}[^,]'}"
                    },
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 0, 1, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        public XenAppCommand OperatingSystemMemoryAndUptime(string hostname)
        {
            return new XenAppCommand
            {
                Command = "gwmi",
                Arguments = new[] {"-class Win32_OperatingSystem -Computername", hostname},
                SnapIn = null,
                TimeToLive = new TimeSpan(0, 0, 2, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// Reads only the PortNumber value from the RDP-Tcp listener key and caches it for one day.
        /// </summary>
        public XenAppCommand RDPPort()
        {
            return new XenAppCommand
            {
                Command = "get-itemproperty",
                Arguments = new[] {"'HKLM:\\SYSTEM\\CurrentControlSet\\Control\\Terminal Server\\WinStations\\RDP-Tcp' | Select PortNumber"},
                SnapIn = null,
                TimeToLive = new TimeSpan(1, 0, 0, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        public XenAppCommand SessionProcess()
        {
            return new XenAppCommand
            {
                Command = "gwmi",
                Arguments = new[] {"-class win32_process"},
                SnapIn = "",
                TimeToLive = new TimeSpan(0, 0, 1, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// Runs version detection only so that chooseParameter returns a non-null array; all three
        /// argument sets are the same single empty string, and hostname is not used.
        /// </summary>
        public XenAppCommand XaApplication(string hostname)
        {
            GetVersionAndConfiguration();
            // All three arrays hold one empty string, so every version runs the command with no
            // extra arguments.
            string[] arg60 = {""}, arg65controller = {""}, arg65sessionHost = {""};

            return new XenAppCommand
            {
                Command = "Get-XAApplication",
                Arguments = chooseParameter(arg60, arg65controller, arg65sessionHost),
                SnapIn = "Citrix.XenApp.Commands",
                TimeToLive = new TimeSpan(0, 0, 2, 0),
                ValueType = ValueType.MULTIPLE
            };
        }

        /// <summary>
        /// The browser name goes inside double quotes after quoteDouble, so spaces, quotes and
        /// dollar signs in it stay literal.
        /// </summary>
        public XenAppCommand XaApplicationLoadEvaluator(string browserName)
        {
            return new XenAppCommand
            {
                Command = "Get-XALoadEvaluator",
                Arguments = new[] {"-browsername", "\"" + quoteDouble(browserName) + "\""},
                SnapIn = "Citrix.XenApp.Commands",
                TimeToLive = new TimeSpan(0, 0, 10, 0),
                ValueType = ValueType.SINGLE
            };
        }
        
        public XenAppCommand XaServer(string hostname)
        {
            GetVersionAndConfiguration();

            // On 6.0 the server is addressed by name; on 6.5 both roles query the local server
            // with full detail.
            string[] arg60 = {"-server", hostname}, arg65controller = {"-localhostonly -full"}, arg65sessionHost = {"-localhostonly -full"};

            return new XenAppCommand
            {
                Command = "Get-XAServer",
                Arguments = chooseParameter(arg60, arg65controller, arg65sessionHost),
                SnapIn = "Citrix.XenApp.Commands",
                TimeToLive = new TimeSpan(0, 0, 5, 0),
                ValueType = ValueType.SINGLE
            };
        }

        /// <summary>
        /// Unlike XaServer, this command always uses -server with the host name and does not depend
        /// on the detected version.
        /// </summary>
        public XenAppCommand XaServerLoad(string hostname)
        {
            return new XenAppCommand
            {
                Command = "Get-XAServerLoad",
                Arguments = new[] {"-server", hostname},
                SnapIn = "Citrix.XenApp.Commands",
                TimeToLive = new TimeSpan(0, 0, 1, 0),
                ValueType = ValueType.SINGLE
            };
        }

        public XenAppCommand XaServerLoadEvaluator(string hostname)
        {
            return new XenAppCommand
            {
                Command = "Get-XALoadEvaluator",
                Arguments = new[] {"-server", hostname},
                SnapIn = "Citrix.XenApp.Commands",
                TimeToLive = new TimeSpan(0, 0, 10, 0),
                ValueType = ValueType.SINGLE
            };
        }

        /// <summary>
        /// Every version drops sessions whose state matches Listening; only a 6.5 session host
        /// queries the local server instead of naming it.
        /// </summary>
        public XenAppCommand XaSession(string hostname)
        {
            GetVersionAndConfiguration();
            string[] arg60 = {"-server", hostname, "-full | where {$_.state -notmatch 'Listening'}"},
                arg65controller = {"-server", hostname, "-full | where {$_.state -notmatch 'Listening'}"},
                arg65sessionHost = {"-localhostonly -full | where {$_.state -notmatch 'Listening'}"};

            return new XenAppCommand
            {
                Command = "Get-XASession",
                Arguments = chooseParameter(arg60, arg65controller, arg65sessionHost),
                SnapIn = "Citrix.XenApp.Commands",
                TimeToLive = new TimeSpan(0, 0, 1, 0),
                ValueType = ValueType.MULTIPLE
            };
        }
    }
}
