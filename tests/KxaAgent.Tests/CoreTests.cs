/*
 * Checks core parts without a full run: the Ninject kernel that ApplicationContext builds, the
 * attribute groups the definition joins, reads from ApplicationConfiguration, and the timed poll
 * and close of BlockingQueue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.itm_core.utils;
using Ninject;
using Xunit;

namespace KxaAgent.Tests
{
    [Collection("host")]
    public class CoreTests
    {
        [Fact]
        public void CoreKernelResolvesTheApplicationWithItsSharedParts()
        {
            IKernel kernel = new ApplicationContext().build(new ScriptedClientInterface(ScriptedClientInterface.Settings()), new RecordingLogger());

            Assert.IsType<Application>(kernel.Get<IApplication>());
            // Two resolutions give the same object, so the configuration and the run state are
            // each shared by all parts that ask for them.
            Assert.Same(kernel.Get<IApplicationConfiguration>(), kernel.Get<IApplicationConfiguration>());
            Assert.Same(kernel.Get<IDataGatheringRunState>(), kernel.Get<IDataGatheringRunState>());
            var sources = kernel.Get<IDictionary<int, IRequestHandlerSource>>();
            // Exactly two request types have handler sources, collect and task.
            Assert.Equal(new[] { CpciRequest.COLLECTDATA, CpciRequest.TASKREQUEST }, sources.Keys.OrderBy(type => type));
            // Each request type gets a handler source of its own.
            Assert.NotSame(sources[CpciRequest.COLLECTDATA], sources[CpciRequest.TASKREQUEST]);
        }

        [Fact]
        public void XapKernelJoinsTheNineteenGroupsAndTheDiscoveryGroup()
        {
            // Groups builds gatherers that read the host data, so a fresh copy is written first.
            HostData.Use();
            List<IAttributeGroup> groups = HostData.Groups();

            Assert.Equal(19, groups.Select(group => group.getHandle()).Distinct().Count());
            // Exactly one group is the discovery group, and its handle 1000 is the one
            // DiscoveryListsTheNode collects.
            Assert.Equal(1000, groups.OfType<IDiscoveryAttributeGroup>().Single().getHandle());
        }

        [Fact]
        public void RequiredReadOfAMissingVariableThrowsWhileOptionalGivesNull()
        {
            var configuration = new ApplicationConfiguration();
            configuration.setVariable("RECORD_LIMIT", "5");

            Assert.Equal("5", configuration.get("RECORD_LIMIT"));
            Assert.Null(configuration.getOptional("STARTUP_DELAY"));
            // get throws for a variable that was never set, where getOptional returns null.
            Assert.Throws<ApplicationException>(() => configuration.get("STARTUP_DELAY"));
        }

        [Fact]
        public void QueuePollTimesOutAndACloseRefusesItemsAndWakesWaiters()
        {
            var queue = new BlockingQueue<string>();
            // An empty queue returns null once the one-second poll runs out.
            Assert.Null(queue.PollForSeconds(1));

            queue.Enqueue("event");
            Assert.Equal("event", queue.PollForSeconds(1));

            var waiter = new Thread(() => queue.PollForSeconds(30));
            waiter.Start();
            // The pause gives the waiter time to block inside its 30 s poll before Close.
            Thread.Sleep(200);
            queue.Close();
            // The waiter ends within 5 s, far under its 30 s timeout, so Close must have woken it.
            Assert.True(waiter.Join(TimeSpan.FromSeconds(5)));
            Assert.Throws<ApplicationException>(() => queue.Enqueue("late"));
        }
    }
}
