using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.VisualConfig.Mediator;
using Moq;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.MessageQueue;
using Syritia.SignalConnection;
using Syritia.SignalConnectionImpl;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;
using Xunit;

namespace SignalConnection.Tests
{
    /// <summary>
    /// The I/O mapping window's connection control (012 <see cref="ConnectionToolControl"/>, which the mediator of 095's
    /// configuration opens in its editor window) over the connection service of <see cref="ConnectionToolTests"/>.
    /// </summary>
    public class ConnectionToolControlTests
    {
        /// <summary>
        /// The controller's digital inputs are listed against the device's signals once their tree items are chosen;
        /// the device's input byte, selected and split, is replaced by its bits; a search finds a controller input;
        /// the connected-signals filter hides the mapped controller input, the unconnected-signals filter leaves only it
        /// and its bit in the lists.
        /// </summary>
        [Fact]
        public void SignalsAreSplitSearchedAndFilteredInTheMappingWindow()
        {
            var setup = IOConnectionsExchangeTests.Project();
            ConnectionTool tool = setup.Tool;
            ConnectionToolControl control = Open(setup);
            var left = (Control)Field(control, "signalViewControlLeft");
            var right = (Control)Field(control, "signalViewControlRight");
            // The user picks the shown tree items (the controller's digital inputs, the device).
            foreach (var tree in Find<Syritia.SignalConnection.UI.SignalTreeControl>(control).Where(t => t.ActiveSignalTree))
            {
                tree.SelectedTreeItem = tree.Browser.TreeItems.First();
            }

            // The controller's inputs are the source side, the device's signals the destination side.
            Assert.Equal(new[] { "$IN[1]", "$IN[2]" }, Names(control.GetItems(left)));
            ConnectableSignal deviceByte = control.GetItems(right).Single(s => s.SystemName == "EK1100/Term 2 (EL1008)/Inputs");

            control.SelectSignals(false, new[] { deviceByte });
            Assert.True((control.SplitState() & CommandStates.ExecuteEnabled) != 0);
            control.Split();
            Assert.False(tool.CanSplitSignal(deviceByte, IecType.Bool));
            List<ConnectableSignal> bits = control.GetItems(right).Where(s => s.SignalKind == SignalKind.SplitMember).ToList();
            Assert.Equal(8, bits.Count);

            control.SearchText();
            ((ToolStripTextBox)Field(control, "toolStripTextBoxSearch")).Text = "$IN[2]";
            control.SearchUpDown(false);
            Assert.Equal(new[] { "$IN[2]" }, Names(control.SelectedSignalsLeft));
            // Selections are cleared before filtering: under Mono 132's SelectedItems reads a selected row past the shorter list.
            control.SelectSignals(true, new ConnectableSignal[0]);
            control.SelectSignals(false, new ConnectableSignal[0]);

            Assert.True(tool.ConnectSignals(new[] { control.GetItems(left).Single(s => s.SystemName.EndsWith("$IN[1]")) }, new[] { bits[0] }, new System.Collections.Specialized.StringCollection()));
            control.FilterConnected();
            Assert.Equal(new[] { "$IN[2]" }, Names(control.GetItems(left)));
            control.FilterConnected();
            control.FilterNonConnected();
            Assert.Equal(new[] { "$IN[1]" }, Names(control.GetItems(left)));
            Assert.Equal(new[] { bits[0].SystemName }, control.GetItems(right).Select(s => s.SystemName));
            control.FindForm().Close();
        }

        /// <summary>
        /// The window the mediator opens runs its connect and disconnect buttons through the command manager: the
        /// mediator's commands "ConnectionTool.Connect"/"ConnectionTool.Disconnect" connect the selected controller input
        /// with the selected device input, and remove the connection selected in the detailed view. The connect button
        /// shows the command's text of the resource group 095's configuration lists.
        /// </summary>
        [Fact]
        public void ConnectAndDisconnectButtonsRunTheMediatorsCommands()
        {
            var setup = IOConnectionsExchangeTests.Project();
            ConnectionTool tool = setup.Tool;
            ConnectionToolControl control = OpenThroughMediator(setup, out ISyritiaCommandManager commands);
            var left = (Control)Field(control, "signalViewControlLeft");
            var right = (Control)Field(control, "signalViewControlRight");
            foreach (var tree in Find<Syritia.SignalConnection.UI.SignalTreeControl>(control).Where(t => t.ActiveSignalTree))
            {
                tree.SelectedTreeItem = tree.Browser.TreeItems.First();
            }

            ConnectableSignal in1 = control.GetItems(left).Single(s => s.SystemName.EndsWith("$IN[1]"));
            ConnectableSignal deviceInput = control.GetItems(right).Single(s => s.SystemName == "EK1100/Term 2 (EL1008)/Input 1");
            control.SelectSignals(true, new ConnectableSignal[0]);
            Assert.Equal(CommandStates.Disabled, commands.GetCommandState("ConnectionTool.Connect", "IOMappingDocument"));
            control.SelectSignals(true, new[] { in1 });
            control.SelectSignals(false, new[] { deviceInput });
            Assert.Equal(CommandStates.Enabled, commands.GetCommandState("ConnectionTool.Connect", "IOMappingDocument"));

            var connect = (ToolStripItem)Field(control, "toolConnect");
            Assert.Equal("Connect", connect.ToolTipText);
            connect.PerformClick();
            Assert.Equal(deviceInput.SystemName, tool.Connections.GetConnections(in1).Single().To.SignalSystemName);

            var detailed = (Syritia.SignalConnection.Controls.SignalDetailedConnectionsControl)Field(control, "signalDetailedConnectionsControl");
            detailed.SelectSignals(control.FilteredConnections, null);
            ((ToolStripItem)Field(control, "toolDisconnect")).PerformClick();
            Assert.False(tool.Connections.IsSignalConnected(in1));
            control.FindForm().Close();
        }

        /// <summary>
        /// A window that was made but never initialized (the mediator's editor window did not get that far) is
        /// disposed like any other.
        /// </summary>
        [Fact]
        public void WindowThatWasNeverInitializedIsDisposed()
        {
            var control = new ConnectionToolControl();
            control.Dispose();
            Assert.True(control.IsDisposed);
        }

        private static readonly string ShippedConfig = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../095_WorkVisual/WorkVisual.exe.config");

        private static IEnumerable<string> Names(IEnumerable<ConnectableSignal> signals)
        {
            return signals.Select(s => s.SystemName.Split('/').Last());
        }

        private static object Field(ConnectionToolControl control, string name)
        {
            return typeof(ConnectionToolControl).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
        }

        private static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T found)
                {
                    yield return found;
                }

                foreach (T inner in Find<T>(child))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>
        /// The window as the mediator of 095's configuration opens it (its I/O mapping view, in the editor window the UI
        /// gives it), with the project open; the command manager finds a command among the mediator's commands as the
        /// UI framework finds it among the components'.
        /// </summary>
        private static ConnectionToolControl OpenThroughMediator(ConnectionToolTests.Setup setup, out ISyritiaCommandManager commandManager)
        {
            var framework = new Mock<ISyritiaComponentFramework>();
            var ui = new Mock<IUIFramework2> { DefaultValue = DefaultValue.Mock };
            ui.Setup(u => u.ControlBarFrameDictionary).Returns(new ControlBarFrameDictionary());
            ui.Setup(u => u.ApplicationName).Returns("WorkVisual");
            ui.Setup(u => u.Editors).Returns(new List<IEditorFrame2>());
            var window = new Form { Size = new System.Drawing.Size(1600, 1000) };
            ConnectionToolControl control = null;
            ui.Setup(u => u.OpenEditorWindow("IOMappingDocument", It.IsAny<object>())).Returns<string, object>((name, view) =>
            {
                control = (ConnectionToolControl)view;
                control.Dock = DockStyle.Fill;
                window.Controls.Add(control);
                window.PerformLayout();
                return new Mock<IEditorFrame2> { DefaultValue = DefaultValue.Mock }.Object;
            });
            var manager = new Mock<ISyritiaCommandManager>();
            var services = new Dictionary<Type, object>(setup.Services)
            {
                [typeof(ISyritiaComponentFramework)] = framework.Object,
                [typeof(IUIFramework2)] = ui.Object,
                [typeof(ISignalConnectionService)] = setup.Tool,
                [typeof(IMessageLogs2)] = new Mock<IMessageLogs2> { DefaultValue = DefaultValue.Mock }.Object,
                [typeof(IProgress)] = new Mock<IProgress>().Object,
                [typeof(ISyritiaFdtContainer)] = new Mock<ISyritiaFdtContainer>().Object,
                [typeof(IFdtMediator2)] = new Mock<IFdtMediator2>().Object,
                [typeof(IMessageQueueWorker)] = new Mock<IMessageQueueWorker>().Object,
                [typeof(ISyritiaCommandManager)] = manager.Object,
                [typeof(ICommonResourceService2)] = new Syritia.ComponentsImpl.CommonResourceService(new Syritia.ComponentsImpl.SyritiaConfigurationService(ShippedConfig, null)),
            };
            var mediator = (VisualConfigMediator)ConnectionToolTests.Setup.Create("SignalConnectionMediator", services);
            Func<string, CommandInfo> find = name => mediator.Commands.OfType<Command>().Where(c => c.OriginalName == name)
                .Select(c => new CommandInfo { Command = c, OriginalName = name }).FirstOrDefault();
            manager.Setup(m => m.GetCommandInfo(It.IsAny<string>())).Returns(find);
            manager.Setup(m => m.GetCommandState(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<object>(), It.IsAny<object[]>()))
                .Returns<string, string, object, object[]>((name, context, sender, parameters) => find(name)?.GetCommandState(context, sender, parameters) ?? CommandStates.Disabled);
            mediator.Initialize();
            framework.Raise(f => f.StartupCompleted += null, EventArgs.Empty);
            services[typeof(ISignalConnectMediatorService)] = mediator;

            mediator.OpenView();
            control.ProjectOpen = true;
            control.DelayProviderContentsChange = false;
            window.Show();
            commandManager = manager.Object;
            return control;
        }

        private static ConnectionToolControl Open(ConnectionToolTests.Setup setup)
        {
            ConnectionTool tool = setup.Tool;
            var framework = new Mock<ISyritiaComponentFramework>();
            var ui = new Mock<IUIFramework2> { DefaultValue = DefaultValue.Mock };
            ui.Setup(u => u.ControlBarFrameDictionary).Returns(new ControlBarFrameDictionary());
            ui.Setup(u => u.ApplicationName).Returns("WorkVisual");
            var services = new Dictionary<Type, object>(setup.Services)
            {
                [typeof(ISyritiaComponentFramework)] = framework.Object,
                [typeof(IUIFramework2)] = ui.Object,
                [typeof(ISignalConnectionService)] = tool,
                [typeof(IMessageLogs2)] = new Mock<IMessageLogs2> { DefaultValue = DefaultValue.Mock }.Object,
                [typeof(IProgress)] = new Mock<IProgress>().Object,
                [typeof(ISyritiaFdtContainer)] = new Mock<ISyritiaFdtContainer>().Object,
                [typeof(IFdtMediator2)] = new Mock<IFdtMediator2>().Object,
                [typeof(IMessageQueueWorker)] = new Mock<IMessageQueueWorker>().Object,
            };
            var mediator = (VisualConfigMediator)ConnectionToolTests.Setup.Create("SignalConnectionMediator", services);
            mediator.Initialize();
            framework.Raise(f => f.StartupCompleted += null, EventArgs.Empty);
            services[typeof(ISignalConnectMediatorService)] = mediator;

            var control = new ConnectionToolControl { Dock = DockStyle.Fill };
            // As the mediator opens it: in its editor window, then sited and initialized, with the project open.
            var window = new Form { Size = new System.Drawing.Size(1600, 1000) };
            window.Controls.Add(control);
            window.PerformLayout();
            var site = new Mock<ISite>();
            site.Setup(s => s.GetService(It.IsAny<Type>())).Returns<Type>(t => services.TryGetValue(t, out var service) ? service : null);
            control.Site = site.Object;
            control.Init();
            control.ProjectOpen = true;
            control.DelayProviderContentsChange = false;
            window.Show();
            return control;
        }
    }
}
