/*
 * Calls each attribute group's gatherer directly, outside the agent, and compares its rows as " |
 * "-joined strings. Rows finds a group by handle among the groups HostData.Groups builds, then
 * gathers for a subnode that defaults to the host. Tests edit the host data through HostData.Use
 * to drive gatherers into other branches, such as an offline data store, a missing service or
 * another server role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using com.ibm.taltavel.agent.valmenia.itm_core;
using Xunit;

namespace KxaAgent.Tests
{
    /// <summary>Each attribute group's gatherer, as the XAP kernel joins it, on the shipped host data or a changed copy.</summary>
    [Collection("host")]
    public class GroupTests
    {
        /// <summary>
        /// Single fails when no group or more than one group has the handle. The cast fails when
        /// the group does not gather.
        /// </summary>
        private static List<string> Rows(int handle, string subnode = HostData.Host)
        {
            var gatherer = (IDataGatherer) HostData.Groups().Single(group => group.getHandle() == handle);
            var rows = new List<string>();
            // A fresh run state on each call keeps state from carrying over from one gather to the
            // next.
            IAttributeGroupData data = gatherer.gatherData(subnode, new DataGatheringRunState());
            for (int index = 0; index < data.getSize(); index++)
            {
                // Values are joined as in the agent's row lines, so an empty value shows as " |  |
                // " with two spaces, and a fragment starting or ending in "|" is tied to a column
                // edge.
                rows.Add(string.Join(" | ", data.getRecord(index).getData()));
            }
            return rows;
        }

        /// <summary>
        /// rowCount is the number of rows for the host, and expected is a fragment that at least
        /// one row contains. Handles 1100, 1800 and 1900 appear twice, so two fragments are checked
        /// for each.
        /// </summary>
        [Theory]
        [InlineData(1000, 1, "XA65SRV01 | %IBM.KXAXA6 | XA6")]
        [InlineData(1100, 1, "MostPreferred | 10.20.30.41")]
        [InlineData(1100, 1, "| 1494 | 3389 | XA65SRV01.corp.example | 127.0.0.1")]
        [InlineData(1200, 1, "XA65SRV01 | CorpFarm | DEFAULT ZONE | 1 | 1")]
        [InlineData(1300, 4, "WINWORD.EXE | 4480 | 2 | CORP\\jsmith")]
        [InlineData(1400, 1, "XA65SRV01 | CorpFarm | DEFAULT ZONE | 4 | 31 | 0 | 2 | 2500 | 0 | 1024")]
        [InlineData(1500, 1, "DEFAULT ZONE | 1 | 2 | 3 | 4 | 50 | 60 | 70 | 8 | 5 | 6 | 7 | 9")]
        [InlineData(1600, 1, "DEFAULT ZONE | 12 | 18 | 10 | 16 | 0 | 40 | 55")]
        [InlineData(1700, 1, "DEFAULT ZONE | 2 | 1 | 3")]
        [InlineData(1800, 1, "| 12000 | 2 | 100000 |")]
        [InlineData(1800, 1, "ICA-tcp#0 | 0 | 64 |")]
        [InlineData(1900, 1, "True | 3 | 2 | 1 | 2500 | 23 | 63 | 77 | 37 | Pass |")]
        [InlineData(1900, 1, "| Pass | Fail | 42 | 3 | 0 | 1 | 0 | Default | Pass")]
        [InlineData(2000, 3, "Office Apps | 2500 | Default")]
        [InlineData(2100, 1, "DEFAULT ZONE | 3 | 2 | 1 | 2 | 0 | 1 |")]
        [InlineData(2200, 6, "Running | CtxHttp | Citrix XML Service | 6.5")]
        [InlineData(2300, 5, "Stopped | MFCom | Citrix MFCOM Service | 6.5")]
        [InlineData(2400, 3, "| 3 | ICA-tcp#1 | CORP\\mlee |  | Disconnected | WKS-0077 | 1261218074500000 |")]
        [InlineData(2500, 1, "DEFAULT ZONE | 3 | 0 | 1 |")]
        [InlineData(2800, 2, "DEFAULT ZONE | CORP\\mlee |")]
        [InlineData(2900, 1, "DEFAULT ZONE | 1 | 2 | 3")]
        [InlineData(3000, 2, "DEFAULT ZONE | Finance | Finance applications | WorkerGroups | XA65SRV01")]
        public void GroupAnswersRowsFromTheHostData(int handle, int rowCount, string expected)
        {
            // Every case writes unedited data, so no case sees another case's edits.
            HostData.Use();
            List<string> rows = Rows(handle);

            Assert.Equal(rowCount, rows.Count);
            Assert.Contains(rows, row => row.Contains(expected));
        }

        [Fact]
        public void UserGroupsCountEachSessionOnceAndTimeFromTheEarliestInput()
        {
            // Adds a console session with a null account, and a second active session for an
            // account that already has one, with its own last input time.
            HostData.Use(data =>
            {
                JsonArray sessions = data["xenapp"]["sessions"].AsArray();
                sessions.Add(JsonNode.Parse("{ \"ServerName\": \"XA65SRV01\", \"SessionId\": 1, \"AccountName\": null, \"State\": \"Connected\", \"Protocol\": \"Console\" }"));
                sessions.Add(JsonNode.Parse("{ \"ServerName\": \"XA65SRV01\", \"SessionId\": 4, \"AccountName\": \"CORP\\\\jsmith\", \"State\": \"Active\", \"Protocol\": \"Ica\", \"LastInputTime\": \"2026-12-18T08:00:00\" }"));
            });

            // The unedited zone row reads "1 | 2 | 3". The two added sessions raise it to "2 | 3 |
            // 5".
            Assert.Contains("DEFAULT ZONE | 2 | 3 | 5", Rows(2900).Single());
            // The account that now has two sessions still has a single row in group 2800.
            Assert.Contains("| 0 | 120 | ", Rows(2800).Single(row => row.Contains("CORP\\jsmith")));
        }

        [Fact]
        public void OfflineDataStoreGivesNoRows()
        {
            // A failure count of 3 on the first performance object makes the data store count as
            // offline.
            HostData.Use(data => data["wmi"]["root\\cimv2"]["Win32_PerfRawData_MetaFrameXP_CitrixMetaFramePresentationServer"][0]["DataStoreConnectionFailure"] = 3);

            // Group 3000 gives no rows at all, while group 2100 still gives its one row, with
            // three empty values followed by zeros.
            Assert.Empty(Rows(3000));
            Assert.StartsWith(" |  |  | 0 | 0", Rows(2100).Single());
        }

        [Fact]
        public void VersionSixZeroAsksForTheServerByName()
        {
            // Without this service entry the gatherer takes the path the test name gives for
            // version 6.0, so the row starts with the asked server XA65SRV02 instead of the host.
            HostData.Use(data => data["services"].AsArray().RemoveAll(service => (string) service["Name"] == "CitrixXenAppCommandsRemoting"));

            Assert.StartsWith("XA65SRV02 |", Rows(3000, "XA65SRV02").Single());
        }

        [Fact]
        public void SessionHostAsksForItsOwnSessionsWhereAControllerAsksForTheNamedServer()
        {
            HostData.Use();
            // On unedited data, group 2500 asked for XA65SRV02 counts that server's sessions, and
            // group 3000 still starts with the host.
            Assert.Contains("DEFAULT ZONE | 1 | 0 |", Rows(2500, "XA65SRV02").Single());
            Assert.StartsWith("XA65SRV01 |", Rows(3000, "XA65SRV02").Single());

            // With the first server in WorkerMode, group 2500 reports the host's own count of 3,
            // the same value it gives when asked for the host itself.
            HostData.Use(data => data["xenapp"]["servers"][0]["ElectionPreference"] = "WorkerMode");
            Assert.Contains("DEFAULT ZONE | 3 | 0 |", Rows(2500, "XA65SRV02").Single());
        }

        [Fact]
        public void EmptySubnodeKeyIsADataGatheringError()
        {
            HostData.Use();
            // A blank subnode fails with code 1, the same code the agent sends for an empty
            // subnode in AgentJobTests.
            var error = Assert.Throws<com.ibm.taltavel.agent.valmenia.itm_core.exceptions.DataGatheringException>(() => Rows(3000, " "));
            Assert.Equal(1, error.getErrorCode().value());
        }
    }
}
