/*
 * Runs the whole agent against ScriptedClientInterface, which hands in scripted requests and
 * records every line the agent sends, then checks those lines by request id. The constructor
 * writes fresh host data through HostData.Use, and xUnit builds a new instance for each test, so
 * every test starts from unedited data. A test that needs other data calls Use again, which
 * replaces the file the environment points at. The "host" collection keeps these tests from
 * running in parallel with the other classes that set the same process-wide environment variables.
 */
using System;
using System.Linq;
using Xunit;

namespace KxaAgent.Tests
{
    /// <summary>The agent's jobs, run whole through the program's classes on a framework double.</summary>
    [Collection("host")]
    public class AgentJobTests
    {
        public AgentJobTests()
        {
            HostData.Use();
        }

        [Fact]
        public void StartRegistersTheGroupsPublishesTheNodeAndShutsDown()
        {
            var client = new ScriptedClientInterface(ScriptedClientInterface.Settings());
            HostData.RunAgent(client);

            // Each registered group sends one "registered" line, and 19 is also the count of
            // distinct group handles in CoreTests.
            Assert.Equal(19, client.Sent.Count(line => line.StartsWith("registered ")));
            Assert.Contains("property WIN_HOST=true", client.Sent);
            // When the script runs out, waitForRequest hands in a shutdown, and the agent answers
            // it by closing the connection as its last act.
            Assert.Equal("closed", client.Sent.Last());
        }

        [Fact]
        public void MissingRequiredSettingStopsTheStart()
        {
            var settings = ScriptedClientInterface.Settings();
            // Only the log level and the record limit are left, so the start fails before it
            // registers any group.
            settings.Remove("KXA_INSTANCE_NAME");
            var client = new ScriptedClientInterface(settings);

            var error = Assert.Throws<ApplicationException>(() => HostData.RunAgent(client));
            Assert.Contains("KXA_INSTANCE_NAME", error.Message);
            Assert.DoesNotContain(client.Sent, line => line.StartsWith("registered "));
        }

        [Fact]
        public void DiscoveryListsTheNode()
        {
            // A two-word collect line has no subnode, so the request carries handle 1000 with an
            // empty subnode under id R1.
            var client = new ScriptedClientInterface(ScriptedClientInterface.Settings(), "collect 1000");
            HostData.RunAgent(client);

            // The single discovery row comes first, then the "data" line that ends the reply.
            Assert.Equal(new[] { "row: XA65SRV01 | %IBM.KXAXA6 | XA6 | XA65SRV01 | 1 | XA65SRV01", "data" }, client.RepliesTo("R1"));
        }

        [Fact]
        public void TasksAnswerUnknownAndMissingCommand()
        {
            // "task ping now" becomes action "ping now", and a bare "task" becomes an empty
            // action. Going by the test name, they are answered with return codes 2 and 1.
            var client = new ScriptedClientInterface(ScriptedClientInterface.Settings(), "task ping now", "task");
            HostData.RunAgent(client);

            Assert.Equal(new[] { "task 2" }, client.RepliesTo("R1"));
            Assert.Equal(new[] { "task 1" }, client.RepliesTo("R2"));
        }

        [Fact]
        public void StartUpDelayPausesCollectionUntilItPasses()
        {
            // The delay must be long enough to refuse the first collect and short enough to have
            // passed after the 2500 ms pause. The second collect then gets the full reply.
            var client = new ScriptedClientInterface(ScriptedClientInterface.Settings(startupDelay: "0.03"),
                "collect 3000 XA65SRV01", "wait 2500", "collect 3000 XA65SRV01");
            HostData.RunAgent(client);

            Assert.Equal(new[] { "error 500" }, client.RepliesTo("R1"));
            Assert.Equal("data", client.RepliesTo("R2").Last());
            // Handle 3000 gives two rows for this host, the same count GroupTests expects.
            Assert.Equal(2, client.RepliesTo("R2").Count(line => line.StartsWith("row: ")));
        }

        [Fact]
        public void RecordLimitTruncatesTheRows()
        {
            // The default limit "0" lets both rows of handle 3000 through. Here "1" leaves one row
            // plus the "data" line, so the count is 2.
            var client = new ScriptedClientInterface(ScriptedClientInterface.Settings(recordLimit: "1"), "collect 3000 XA65SRV01");
            HostData.RunAgent(client);

            Assert.Equal(2, client.RepliesTo("R1").Count);
        }

        [Fact]
        public void UnknownHandleIsLeftUnansweredAndEmptySubnodeGetsAnErrorWhileTheAgentGoesOn()
        {
            var logger = new RecordingLogger();
            // The unknown handle gets no reply, so nothing releases the client's semaphore. The 2
            // s timeout lets the next request go out instead of waiting 30 s.
            var client = new ScriptedClientInterface(ScriptedClientInterface.Settings(), "collect 4242 XA65SRV01", "collect 1900", "collect 1000")
            {
                ReplyTimeout = TimeSpan.FromSeconds(2)
            };
            HostData.RunAgent(client, logger);

            Assert.Empty(client.RepliesTo("R1"));
            Assert.Contains(logger.Lines, line => line.Contains("Could not find the data gatherer for the handle [4242]"));
            // A collect with no subnode is answered with error 1, and the agent then goes on to
            // answer R3.
            Assert.Equal(new[] { "error 1" }, client.RepliesTo("R2"));
            Assert.Equal("data", client.RepliesTo("R3").Last());
        }

        [Fact]
        public void GathererThatThrowsIsAnsweredWithAnErrorAndStopsTheAgentAtTheNextRequest()
        {
            // Removing this value from the first server makes handle 1100's gatherer throw.
            HostData.Use(data => data["xenapp"]["servers"][0].AsObject().Remove("CitrixInstallPath"));
            var client = new ScriptedClientInterface(ScriptedClientInterface.Settings(), "collect 1100 XA65SRV01", "collect 1000");

            Assert.Throws<ApplicationException>(() => HostData.RunAgent(client));
            // R1 still gets error 1, R2 gets nothing because the agent stops when it reaches it,
            // and the connection is still closed last.
            Assert.Equal(new[] { "error 1" }, client.RepliesTo("R1"));
            Assert.Empty(client.RepliesTo("R2"));
            Assert.Equal("closed", client.Sent.Last());
        }
    }
}
