using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.IO;
using BelneVel.Trace.Config.util;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic;
using Xunit;

namespace Trace.Tests
{
    /// <summary>
    /// Trace configuration offline (124), through its classes that load under Mono (its component, view models,
    /// adapters and import/export filter hold or call WPF types): the user's configurations listed and one opened
    /// with its channels and triggers, each module's instance (axis) read from its name.
    /// </summary>
    public class TraceConfigTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "traceconfig-tests-" + Guid.NewGuid().ToString("N"));

        public TraceConfigTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void UsersConfigurationIsListedAndOpenedWithChannelsAndTriggersPerAxis()
        {
            string user = Path.Combine(dir, "TraceConfigurations");
            string templates = Path.Combine(dir, "Trace");
            Directory.CreateDirectory(user);
            var configuration = new TraceConfiguration { Basename = "Axes", PreTrigger = 50, Time = 60 };
            configuration.Modules.Module.Add(new Module { Name = "NextGenDrive#1", Rate = 0.125, Channel = new List<int> { 10 } });
            configuration.Modules.Module.Add(new Module { Name = "NextGenDrive#[2-3]", Rate = 0.125, Channel = new List<int> { 10, 11 } });
            configuration.Triggers.Add(new ConfigurationTrigger { ModuleName = "NextGenDrive#2", ID = 3, Param1 = 11, Param1Specified = true });
            var access = new TraceAccess<TraceConfiguration>();
            access.Save(configuration, Path.Combine(user, "Axes.xml"));
            var provider = new TraceConfigurationProvider(access, new FileSystemAccess());

            var listed = provider.GetTraceConfigurationInformationData(user, templates, "8.6.0", ControllerType.Kss, Path.Combine(dir, "Options"), string.Empty).Single();
            var opened = provider.Load(user, templates, listed.FileName, listed.TraceConfigurationType, ControllerType.Kss, "TraceConfiguration.xsd");

            Assert.Equal("Axes", listed.DisplayName);
            Assert.Equal(TraceConfigurationType.UserSpecific, listed.TraceConfigurationType);
            // Without the template archive (and its schema) of the controller version the file still opens, marked so.
            Assert.Equal(DeserializationErrorType.SchemaFileNotFound, opened.ErrorType);
            TraceConfiguration read = opened.DeserializedObject;
            Assert.Equal(new[] { new[] { 1 }, new[] { 2, 3 } }, read.Modules.Module.Select(m => Utilities.GetAxes(m.Name).ToArray()));
            Assert.True(Utilities.TryGetAxisIDFromModuleName(read.Triggers.Single().ModuleName, out int axis));
            Assert.Equal(2, axis);
            Assert.False(Utilities.TryGetAxisIDFromModuleName(read.Modules.Module[1].Name, out axis));
            Assert.Equal(11, read.Triggers.Single().Param1);
        }
    }
}
