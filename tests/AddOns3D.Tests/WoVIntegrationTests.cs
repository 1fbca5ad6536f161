using System;
using System.IO;
using Caliburn.Micro;
using LanviTix.WoVIntegration.Mediators;
using LanviTix.WoVIntegration.Startup;
using Moq;
using Syritia.Components;
using TelveVo.Create3D;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 117's start of the component framework inside the host (AutomationFrameworkHandling): its
    /// configuration handling picks the framework's config files, the LanviTix files before the
    /// WorkVisual ones, and the framework started from the copied configuration creates the
    /// integration's components. (ApplicationCore itself holds WPF fields and cannot load under Mono.)
    /// </summary>
    public class WoVIntegrationTests : IDisposable
    {
        /// <summary>
        /// The handling with its copy folder given: the one it computes comes from the framework's
        /// TheApplication paths, a class Mono cannot load here (WPF signatures).
        /// </summary>
        private sealed class Handling : LanviTixConfigurationHandling
        {
            private readonly string location;

            public Handling(string location)
                : base("LanviTix")
            {
                this.location = location;
            }

            public override string ConfigFilesLocation
            {
                get { return this.location; }
                set { }
            }
        }

        private readonly string root = Path.Combine(Path.GetTempPath(), "wov_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(this.root))
            {
                Directory.Delete(this.root, true);
            }
        }

        [Fact]
        public void TheFrameworkStartsFromTheIntegrationsConfigurationAndItsMediatorForwardsMessagesToTheHost()
        {
            string startup = Path.Combine(this.root, "WoV");
            Directory.CreateDirectory(startup);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WoV", "LanviTix.exe.config"), Path.Combine(startup, "LanviTix.exe.config"));
            File.WriteAllText(Path.Combine(startup, "WorkVisual.exe.Extra.config"), "<configuration><workvisual /></configuration>");
            File.WriteAllText(Path.Combine(startup, "LanviTix.exe.Extra.config"), "<configuration><lanvitix /></configuration>");
            File.WriteAllText(Path.Combine(startup, "WorkVisual.exe.Diagnostics.config"), "<configuration />");
            File.WriteAllText(Path.Combine(startup, "WorkVisual.exe.Other.config"), "<configuration />");

            var handling = new Handling(Path.Combine(this.root, "ConfigFiles")) { ApplicationStartupPath = startup };
            Assert.True(handling.CopyConfigFiles(new string[0], false));

            string configFiles = handling.ConfigFilesLocation;
            Assert.Contains("lanvitix", File.ReadAllText(Path.Combine(configFiles, "LanviTix.exe.Extra.config")));
            Assert.True(File.Exists(Path.Combine(configFiles, "LanviTix.exe.Other.config")));
            Assert.False(File.Exists(Path.Combine(configFiles, "LanviTix.exe.Diagnostics.config")));

            var messages = new Mock<IMessageService>();
            var getInstance = IoC.GetInstance;
            IoC.GetInstance = (type, key) => type == typeof(IMessageService) ? messages.Object : null;
            try
            {
                var framework = new SyritiaComponentFramework(Path.Combine(configFiles, handling.ConfigFileName), Path.Combine(this.root, "user.config"));
                framework.Init();

                // Created at the start, sited by the framework (its site hands out the common resources).
                var mediator = Assert.IsType<SimAfMediatorComponent>(framework.GetComponent("SimAfMediator"));
                var logs = (IMessageLogs2)mediator.GetService(typeof(IMessageLogs2));
                Assert.Same(logs, mediator.GetService(typeof(IMessageLogs2)));
                Assert.IsType<MessageLogsImpl>(logs);
                logs.GetMessageLog("General").Message("Cell loaded", MessageSeverity.Warning);
                logs.GetMessageLog("Trace").Message("Only in the debug log", MessageSeverity.Warning);
                messages.Verify(m => m.AppendMessage("Cell loaded", MessageLevel.Warning, true), Times.Once);
                messages.Verify(m => m.AppendMessage("Only in the debug log", It.IsAny<MessageLevel>(), It.IsAny<bool>()), Times.Never);
            }
            finally
            {
                IoC.GetInstance = getInstance;
            }
        }
    }
}
