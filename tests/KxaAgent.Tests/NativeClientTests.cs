/*
 * Starts the built program as a child process, writes script lines to its standard input and
 * checks the text it prints to standard output. The child inherits the variables that HostData
 * sets, because ProcessStartInfo.Environment begins as a copy of this process's environment. The
 * test settings are added on top of that copy.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace KxaAgent.Tests
{
    /// <summary>The program itself, through its native client library (here the stand-in), as the start command runs it.</summary>
    [Collection("host")]
    public class NativeClientTests
    {
        [Fact]
        public void ProgramAnswersRequestsThroughTheNativeClientAndEndsAtTheEndOfInput()
        {
            HostData.Use();
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "KxaAgent.dll"))
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            foreach (var setting in ScriptedClientInterface.Settings()) start.Environment[setting.Key] = setting.Value;

            using Process agent = Process.Start(start);
            // Standard error is read and thrown away, so the child never blocks on a full error
            // pipe.
            agent.ErrorDataReceived += (sender, line) => { };
            agent.BeginErrorReadLine();
            // The first line names the node group instead of a handle, and the output shows it as
            // handle 1000. In the task line, "-" stands for an empty subnode, as "subnode=" in the
            // output shows.
            agent.StandardInput.Write("collect XenApp_6_nodes\ncollect 3000 XA65SRV01\ntask - ping\n");
            // Closing input ends the script, and the program answers with a shutdown request R4.
            agent.StandardInput.Close();
            // All output is read before the wait, so the child never stalls on a full output pipe.
            string output = agent.StandardOutput.ReadToEnd();
            Assert.True(agent.WaitForExit(60000));

            Assert.Equal(0, agent.ExitCode);
            Assert.Contains("registration complete: 19 groups", output);
            Assert.Contains("subnode property WIN_HOST=true type=XA6 instance=XA65SRV01", output);
            Assert.Contains("request R1: collect handle=1000 subnode=\nR1 row: XA65SRV01 | %IBM.KXAXA6 | XA6 | XA65SRV01 | 1 | XA65SRV01\nR1 data sent", output);
            Assert.Contains("R2 row: XA65SRV01 | CorpFarm | DEFAULT ZONE | Finance | Finance applications | WorkerGroups | XA65SRV01\n", output);
            Assert.Contains("request R3: task subnode= action=ping\nR3 task return code 2", output);
            Assert.EndsWith("request R4: shutdown\nconnection closed\n", output);
        }
    }
}
