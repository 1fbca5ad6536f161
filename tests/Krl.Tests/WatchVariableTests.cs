/*
 * Checks that variables added to KrlVariableService are handed to the local watcher, read back
 * after the simulated side edits VariableWatch.xml, and kept across restarts through
 * ConfigMon.ini. Each test gets its own temporary folder holding both files. A variable has to be
 * added before Simulate can find its Var element, and watcher.Refresh must follow Simulate before
 * the service's reference shows the new value or state.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BelneVel.Debugging;
using BelneVel.Debugging.Watch;
using Xunit;

namespace Krl.Tests
{
    /// <summary>
    /// The watch list of the offline debugger (154): a watched variable is read from the simulation's
    /// VariableWatch.xml through the local variable watcher and the KRL variable service.
    /// </summary>
    public class WatchVariableTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps tests from sharing files; Dispose removes the folder
        /// again.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "krl-watch-" + Guid.NewGuid().ToString("N"));

        public WatchVariableTests()
        {
            Directory.CreateDirectory(folder);
            // The ini file has to exist before the first service reads its saved variables; it
            // starts empty, so no variable is loaded at first.
            File.WriteAllText(IniPath, string.Empty);
        }

        private string IniPath => Path.Combine(folder, "ConfigMon.ini");

        private string WatchPath => Path.Combine(folder, "VariableWatch.xml");

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private KrlVariableService CreateService(VariableWatcherLocal watcher)
        {
            // Reads open the ini file as it is, while writes use FileMode.Create, which replaces
            // the whole file each time.
            var persistence = new ConfigMonIniPersistence(() => File.OpenRead(IniPath), () => File.Open(IniPath, FileMode.Create));
            return new KrlVariableService(watcher, persistence, null, null);
        }

        private void Simulate(string value, int? state = null)
        {
            var xml = XDocument.Load(WatchPath);
            // Single requires exactly one Var element named counter, which exists only after
            // AddVariable has added the variable.
            var node = xml.Root.Elements("Var").Single(e => (string)e.Attribute("Name") == "counter");
            node.Value = value;
            if (state.HasValue)
            {
                // State is written only when given, so Simulate(value) changes just the element's
                // text.
                node.SetAttributeValue("State", state.Value);
            }

            xml.Save(WatchPath);
        }

        [Fact]
        public void WatchedVariableIsReadFromTheSimulation()
        {
            var watcher = new VariableWatcherLocal(folder);
            var service = CreateService(watcher);

            var reference = service.AddVariable(service.CreateVariableDescription("counter", "/R1/job"));
            Simulate("5");
            watcher.Refresh();

            Assert.Equal(VariableState.Read, reference.State);
            Assert.Equal("5", reference.Value);
            // A second service over the same folder stands for a restart; it must load exactly the
            // one variable added above from ConfigMon.ini.
            var kept = CreateService(new VariableWatcherLocal(folder)).Variables.Single();
            Assert.Equal("counter", kept.Description.Name);
            Assert.Equal("/R1/job", kept.Description.Path);
        }

        [Fact]
        public void ChangedWatchVariableIsKeptAfterRestart()
        {
            var service = CreateService(new VariableWatcherLocal(folder));
            var reference = service.AddVariable(service.CreateVariableDescription("counter", "/R1/job"));

            service.ChangeVariable(reference, service.CreateVariableDescription("total", "/R1/main"));

            // Single also proves that the changed variable replaced the old one instead of being
            // added next to it.
            var kept = CreateService(new VariableWatcherLocal(folder)).Variables.Single();
            Assert.Equal("total", kept.Description.Name);
            Assert.Equal("/R1/main", kept.Description.Path);
        }

        [Fact]
        public void UnknownVariableOfTheSimulationIsMarked()
        {
            var watcher = new VariableWatcherLocal(folder);
            var service = CreateService(watcher);

            var reference = service.AddVariable(service.CreateVariableDescription("counter", "/R1/job"));
            // Empty text together with a State attribute of 101 is expected to turn into
            // VariableNotExists with an error description.
            Simulate(string.Empty, 101);
            watcher.Refresh();

            Assert.Equal(VariableState.VariableNotExists, reference.State);
            Assert.NotNull(reference.ErrorDescription);
        }
    }
}
