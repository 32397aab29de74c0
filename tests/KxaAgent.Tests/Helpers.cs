/*
 * Holds the test doubles and setup the test classes share. ScriptedClientInterface turns short
 * script lines into requests and hands them in one at a time, and each one waits on a semaphore
 * that the reply to the one before releases. RecordingLogger keeps every log line it is given.
 * HostData sets process-wide environment variables, once in its static constructor and again on
 * each Use. It also runs the whole agent or builds the groups alone. Since all these settings
 * belong to the process, the test classes share one collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.core;

namespace KxaAgent.Tests
{
    /// <summary>
    /// Plays the framework for the agent: hands in the given requests one at a time, each after the
    /// reply to the one before, then a shutdown, and records everything the agent sends.
    /// </summary>
    public class ScriptedClientInterface : IClientInterface
    {
        /// <summary>
        /// Holds CpciRequest items and TimeSpan pauses in script order.
        /// </summary>
        private readonly Queue<object> _requests = new Queue<object>();
        private readonly Dictionary<string, string> _environment;
        /// <summary>
        /// It starts at 1, so the first wait passes at once. After that, each sendError, sendData
        /// or sendTaskRC lets exactly one further request through.
        /// </summary>
        private readonly SemaphoreSlim _replied = new SemaphoreSlim(1);
        /// <summary>
        /// Ids run R1, R2, … in script order, and wait lines use none. After the script, the
        /// shutdown takes the next free id.
        /// </summary>
        private int _nextId = 1;
        public readonly List<string> Sent = new List<string>();
        public TimeSpan ReplyTimeout = TimeSpan.FromSeconds(30);

        public ScriptedClientInterface(Dictionary<string, string> environment, params string[] requests)
        {
            _environment = environment;
            foreach (string line in requests)
            {
                if (line.StartsWith("wait "))
                {
                    _requests.Enqueue(TimeSpan.FromMilliseconds(int.Parse(line.Substring(5))));
                    continue;
                }
                // Splitting into at most three parts keeps a subnode whole: "collect 3000
                // XA65SRV01" gives "collect", "3000" and "XA65SRV01".
                string[] words = line.Split(' ', 3);
                var request = new CpciRequest { id = "R" + _nextId++, subnode = words.Length > 2 ? words[2] : "" };
                if (words[0] == "task")
                {
                    request.type = CpciRequest.TASKREQUEST;
                    // Substring(5) drops "task ", so "task ping now" gives "ping now". A bare
                    // "task" is one word and gets an empty action.
                    request.action = words.Length > 1 ? line.Substring(5) : "";
                    // A task never carries a subnode, even when its action has more than one word.
                    request.subnode = "";
                }
                else
                {
                    request.type = CpciRequest.COLLECTDATA;
                    // Any first word other than "task" counts as a collect, which needs a numeric
                    // second word or the constructor throws.
                    request.handle = int.Parse(words[1]);
                }
                _requests.Enqueue(request);
            }
        }

        public static Dictionary<string, string> Settings(string recordLimit = "0", string startupDelay = null)
        {
            var settings = new Dictionary<string, string> { { "KXA_LOG_LEVEL", "DEBUG" }, { "KXA_RECORD_LIMIT", recordLimit }, { "KXA_INSTANCE_NAME", "test" } };
            // KXA_STARTUP_DELAY is left out entirely unless a value is given.
            if (startupDelay != null) settings["KXA_STARTUP_DELAY"] = startupDelay;
            return settings;
        }

        /// <summary>The lines sent for one request, without its id.</summary>
        public List<string> RepliesTo(string requestId)
        {
            // The space after the id keeps "R1" from also matching lines for "R10". The lock
            // matches the one taken when lines are added.
            lock (Sent) return Sent.Where(line => line.StartsWith(requestId + " ")).Select(line => line.Substring(requestId.Length + 1)).ToList();
        }

        private void record(string line, bool reply = false)
        {
            lock (Sent) Sent.Add(line);
            // Only the final reply to a request releases the semaphore. Row lines do not.
            if (reply) _replied.Release();
        }

        /// <summary>
        /// Each call hands out a new Hashtable, so changes the agent makes to it never reach the
        /// script's settings.
        /// </summary>
        public IDictionary getEnvironment() => new Hashtable(_environment);
        public void closeConnection() => record("closed");
        public void openConnection(IDictionary properties) => record("opened");
        public void registerAttrGroup(string groupName, int version, int handle) => record("registered " + groupName + " " + handle);

        public CpciRequest waitForRequest()
        {
            // The result of Wait is ignored, so an unanswered request only holds the next one back
            // for ReplyTimeout.
            _replied.Wait(ReplyTimeout);
            // Consecutive pauses are all served before the next request is handed in.
            while (_requests.Count > 0 && _requests.Peek() is TimeSpan pause)
            {
                _requests.Dequeue();
                Thread.Sleep(pause);
            }
            return _requests.Count > 0 ? (CpciRequest) _requests.Dequeue() : new CpciRequest { type = CpciRequest.SHUTDOWN, id = "R" + _nextId };
        }

        /// <summary>
        /// Rows release nothing, because the reply counts only once sendData or sendError follows.
        /// </summary>
        public void setAttributeValues(string[] values, int valuesLength, string requestId) => record(requestId + " row: " + string.Join(" | ", values));
        public void sendError(int errorCode, string requestId) => record(requestId + " error " + errorCode, true);
        public void sendData(string requestId) => record(requestId + " data", true);
        public void sendEventData(string[] attrValue, int length, int handle) => record("event " + handle);
        public void sendSubnodeEventData(string[] attrValue, int length, int handle, string subnode) => record("event " + handle);
        public void sendTaskRC(int taskRC, string requestId) => record(requestId + " task " + taskRC, true);
        public void registrationComplete() => record("registration complete");
        public void freeRequest(IntPtr req) { }
        public void sendSubnodeProperty(string key, string value, string subnodeType, string subnodeInstanceID) => record("property " + key + "=" + value);
        public int sendUpdateConfiguration(bool saveConfig = false) => 0;
        public void sendEventError(int rc, int handle) { }
        public void sendSubNodeEventError(int rc, int handle, string subnode) { }
        public void setPort(int port) { }
        public void cpciDllCheck() { }
    }

    public class RecordingLogger : IApplicationLogger
    {
        public readonly List<string> Lines = new List<string>();
        public void debug(string message) { lock (Lines) Lines.Add(message); }
        public void error(string message) { lock (Lines) Lines.Add(message); }
        public void exception(string message, Exception exception) { lock (Lines) Lines.Add(message + " " + exception.Message); }
    }

    /// <summary>
    /// Points the Windows host and XenApp stand-ins at the shipped host data, or at a copy of it
    /// that a test changes, the way the start command does.
    /// </summary>
    public static class HostData
    {
        public const string Host = "XA65SRV01";
        /// <summary>
        /// The repository root lies five directories above the test binaries.
        /// </summary>
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));
        private static readonly string Shipped = Path.Combine(Root, "stubs/host/xa65srv01.json");

        static HostData()
        {
            // One script is copied under four program names. On Unix the backslashes stay part of
            // the file name, so each copy lies directly in the temporary directory.
            string healthMon = Directory.CreateTempSubdirectory("kxa-healthmon").FullName;
            foreach (string check in new[] { "CheckTermSrv", "ICAListener", "IMATest", "RequestTicket" })
            {
                string program = Path.Combine(healthMon, "Tests\\Citrix\\" + check + ".exe");
                File.Copy(Path.Combine(Root, "stubs/HealthMon/healthcheck.sh"), program);
                // Octal 755 is 493, which is rwxr-xr-x, so the copies can be run.
                File.SetUnixFileMode(program, (UnixFileMode) Convert.ToInt32("755", 8));
            }
            Environment.SetEnvironmentVariable("KXA_HEALTHMON_DIR", healthMon);
            Environment.SetEnvironmentVariable("KXA_HOST_DIR", Path.GetDirectoryName(Shipped));
            // Both spellings are set because Unix environment variable names are case-sensitive.
            Environment.SetEnvironmentVariable("COMPUTERNAME", Host);
            Environment.SetEnvironmentVariable("computername", Host);
            Environment.SetEnvironmentVariable("PSModulePath", Path.Combine(Root, "stubs/PowerShell"));
        }

        /// <summary>Uses the shipped host data, changed by the given edit.</summary>
        public static void Use(Action<JsonNode> edit = null)
        {
            // Reading the shipped file every time keeps edits from piling up across calls.
            JsonNode data = JsonNode.Parse(File.ReadAllText(Shipped));
            edit?.Invoke(data);
            // Each call writes to a new temporary directory.
            string path = Path.Combine(Directory.CreateTempSubdirectory("kxa-host").FullName, "host.json");
            File.WriteAllText(path, data.ToJsonString());
            // The registry reader opens the file named here on every GetValue, so the new data
            // applies to the next read.
            Environment.SetEnvironmentVariable("KXA_HOST_DATA", path);
        }

        /// <summary>Runs the whole agent on the given framework double until it shuts down.</summary>
        public static void RunAgent(ScriptedClientInterface client, RecordingLogger logger = null)
        {
            new ApplicationBuilder(new ApplicationContext()).buildApplication(client, logger ?? new RecordingLogger()).run();
        }

        /// <summary>The attribute groups as the XAP kernel joins them.</summary>
        public static List<IAttributeGroup> Groups()
        {
            var definition = new XapDefinition();
            definition.setDataProviderDefinitionFactory(definition.getDataProviderDefinitionFactory());
            definition.build(new ApplicationConfiguration(), new RecordingLogger(), null, new DataGatheringRunState());
            return definition.getAttributeGroups();
        }
    }
}
