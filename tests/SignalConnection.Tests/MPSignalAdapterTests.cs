using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using BelneVel.SignalConnection.Common;
using Syritia.Components;
using Syritia.MessageQueue;
using Syritia.SignalConnection;
using Syritia.SignalConnection.Adapter.MP;
using SYRITIALib;
using Xunit;

namespace SignalConnection.Tests
{
    public class MPSignalAdapterTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "MPAdapter" + Guid.NewGuid().ToString("N"));

        public MPSignalAdapterTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The shell's components SignalConnectionService (069's), ServiceContainer, MessageQueue and MP (as 095's
        /// configuration lists them), with a soft-PLC application when one is given. The signal connection service's
        /// start (its StartupCompleted handler) writes the device description folders into the DTMs' ini files below
        /// TheApplication's startup path; TheApplication (014) has WPF members, which Mono cannot load
        /// (TypeLoadException), so the service is sited in the framework without being started.
        /// </summary>
        private SyritiaComponentFramework Start(bool withSoftPlc)
        {
            string shipped = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../095_WorkVisual/WorkVisual.exe.config"));
            Assert.Contains("<Component Name=\"SignalConnectionService\" Type=\"BelneVel.SignalConnection.Common.SignalConnectionServiceComponent, BelneVel.SignalConnection.Common\"", shipped);
            string entries = string.Concat(new[] { "ServiceContainer", "MessageQueue", "MP" }.Select(name =>
                System.Text.RegularExpressions.Regex.Match(shipped, "<Component Name=\"" + name + "\"[^>]*/>").Value));
            Assert.Equal(3, entries.Split(new[] { "/>" }, StringSplitOptions.RemoveEmptyEntries).Length);
            string config = Path.Combine(this.folder, "WorkVisual.exe.config");
            File.WriteAllText(config, "<configuration><configSections>"
                + "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" /></configSections>"
                + "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + (withSoftPlc ? "<Component Name=\"SoftPlc\" Type=\"SignalConnection.Tests.SoftPlcFake, SignalConnection.Tests\" LoadOnDemand=\"false\" />" : string.Empty)
                + entries
                + "</Syritia.SyritiaComponentFramework.Components></configuration>");
            var framework = new SyritiaComponentFramework(config, null);
            framework.Add(new SignalConnectionServiceComponent(), "SignalConnectionService");
            framework.Init();
            return framework;
        }

        /// <summary>
        /// The adapter shows the soft-PLC project as signal tree and the variables of a node as signals; a variable
        /// the soft PLC inserts reaches the tree through the message queue as a signals-changed event.
        /// </summary>
        [Fact]
        public void TheAdapterShowsTheProjectsVariablesAndFollowsTheirChanges()
        {
            using (var framework = this.Start(true))
            {
                var plc = (SoftPlcFake)framework.GetComponent("SoftPlc");
                plc.Project.Res.Global.Add("Start", "BOOL");
                plc.Project.Res.Global.Add("Speed", "int");
                var adapter = (ISignalProvider)framework.GetComponent("MP");
                Assert.Same(adapter, framework.GetService<IMPAdapterService>());

                var project = Assert.Single(adapter.TreeItems);
                Assert.Equal("Plant", project.DisplayName);
                var resource = project.SubItems.Single().SubItems.Single().SubItems.First(i => i.DisplayName == "Res");
                var global = Assert.Single(resource.SubItems);
                Assert.Equal("Global", global.DisplayName);
                var signals = adapter.GetIOSignals(global);
                Assert.Equal(new[] { "Cfg/Res/Global/Start", "Cfg/Res/Global/Speed" }, signals.Select(s => s.FullName));
                Assert.Equal(new[] { IecType.Bool, IecType.Int }, signals.Select(s => s.DataType).ToArray());

                int changes = 0;
                adapter.SignalsChanged += (s, e) => changes++;
                Variable added = plc.Project.Res.Global.Add("Stop", "BOOL");
                plc.VariableObserver.AfterInsert(SyritiaObjectType.syritiaOtVariables, ref added);
                Assert.True(framework.GetService<IMessageQueueWorker>().WaitIdle(5000));
                Assert.Equal(1, changes);
                Assert.Equal(3, adapter.GetIOSignals(global).Count);
            }
        }

        /// <summary>
        /// Closing the WorkVisual project clears the signal tree; read again while the soft-PLC project is still open,
        /// the tree is built anew and shows that project.
        /// </summary>
        [Fact]
        public void TheTreeIsBuiltAgainAfterTheProjectIsClosed()
        {
            using (var framework = this.Start(true))
            {
                var plc = (SoftPlcFake)framework.GetComponent("SoftPlc");
                plc.Project.Res.Global.Add("Start", "BOOL");
                var adapter = (MPSignalAdapter)framework.GetComponent("MP");
                Assert.Equal("Plant", Assert.Single(adapter.TreeItems).DisplayName);

                adapter.ProjectClose();

                Assert.Equal("Plant", Assert.Single(adapter.TreeItems).DisplayName);
            }
        }

        /// <summary>
        /// Variables of a read-only resource are not deleted (the others of the batch are); without the soft-PLC
        /// application the adapter stays inert and shows no project.
        /// </summary>
        [Fact]
        public void ProtectedVariablesStayAndWithoutTheSoftPlcTheTreeIsEmpty()
        {
            using (var framework = this.Start(true))
            {
                var plc = (SoftPlcFake)framework.GetComponent("SoftPlc");
                plc.Project.Res.Global.Add("A", "BOOL");
                plc.Project.Locked.Global.Add("B", "BOOL");
                var adapter = (MPSignalAdapter)framework.GetComponent("MP");
                var res = adapter.TreeItems.Single().SubItems.Single().SubItems.Single().SubItems.ToArray();
                var a = adapter.GetIOSignals(res[0].SubItems.Single()).Single();
                var b = adapter.GetIOSignals(res[1].SubItems.Single()).Single();
                var messages = new StringCollection();

                Assert.False(adapter.DeleteSignals(new ReadOnlyCollection<IIOSignal>(new[] { a, b }), messages));
                Assert.Empty(plc.Project.Res.Global.Items);
                Assert.Single(plc.Project.Locked.Global.Items);
                Assert.Contains("Cfg/Locked/Global/B", Assert.Single(messages.Cast<string>()));
            }

            using (var framework = this.Start(false))
            {
                var adapter = (MPSignalAdapter)framework.GetComponent("MP");
                Assert.Empty(adapter.TreeItems);
                Assert.False(adapter.CanCreateSignals);
            }
        }
    }
}
