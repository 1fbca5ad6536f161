using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter;
using Moq;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using Xunit;

namespace SignalConnection.Tests
{
    /// <summary>
    /// The FDT adapter's signal editor (030 <c>FdtAdapter.SignalEditor</c>), as its manager builds it for a device's
    /// tree item: the device's channels and signals, the editor control above the OK/Cancel bar. The manager itself asks
    /// 014's <c>TheApplication</c> for its services (a class Mono cannot load), so the test hosts the view in a window.
    /// </summary>
    public class SignalEditorTests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Dragging down over the first three bit inputs of a digital input terminal groups them into one user-defined
        /// signal of three bits, named after the first one; OK hands the editor's user-defined signals to the save
        /// handler (the tree item stores them).
        /// </summary>
        [Fact]
        public void DraggingOverThreeBitsGroupsThemIntoOneSignal()
        {
            var group = Assert.Single(DragOverTheFirstThreeBits());
            Assert.Equal("Input 1", group.Name);
            Assert.Equal(0, group.Address.TotalBitOffset);
            Assert.Equal(3, group.UsedBitWidth);
        }

        /// <summary>
        /// A connected signal is locked: a drag over it groups nothing, and OK hands no user-defined signal over.
        /// </summary>
        [Fact]
        public void AConnectedBitIsNotGrouped()
        {
            Assert.Empty(DragOverTheFirstThreeBits("EL1008\\Input 2"));
        }

        /// <summary>
        /// The editor over the eight bit inputs of a digital input terminal, shown in a window: a drag from the first
        /// bit's signal column three rows down, then OK; returns what the save handler got.
        /// </summary>
        private static List<IUserDefinedFdtSignal> DragOverTheFirstThreeBits(string connected = null)
        {
            var terminal = Mock.Of<IDtmProxy>(d => d.SystemTag == "EL1008");
            var bits = Enumerable.Range(0, 8).Select(i => Mock.Of<ILandaliaProcessChannelProxy>(s => s.Name == "Input " + (i + 1) && s.FullName == "EL1008\\Input " + (i + 1)
                && s.IOType == IOType.Input && s.DataType == IecType.Bool && s.UsedBitWidth == 1 && s.Address == new SignalAddress(i) && s.Dtm == terminal)).ToList();
            var resources = new Mock<ICommonResourceService2>();
            resources.Setup(r => r.GetString(It.IsAny<string>())).Returns<string>(k => k);
            IConnection[] links = connected == null ? new IConnection[0]
                : new[] { Mock.Of<IConnection>(c => c.From == new ConnectedSignal("$IN[1]", "KrcIoAdapter", "$IN[1]") && c.To == new ConnectedSignal(connected, "FdtSignalAdapter", connected)) };
            var connections = Mock.Of<ISignalConnectionService>(s => s.Connections == Mock.Of<IConnectionList>(l => l.AllConnections == links));
            Type editorType = typeof(FdtAdapterComponent).Assembly.GetType("BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor.SignalEditor", true);
            var editor = (UserControl)Activator.CreateInstance(editorType, resources.Object, connections, bits.Cast<IFdtSignal>(), bits);
            var saved = new List<IUserDefinedFdtSignal>();
            editorType.GetEvent("Save").AddEventHandler(editor, new EventHandler((s, e) => saved.AddRange((IEnumerable<IUserDefinedFdtSignal>)editorType.GetProperty("UserDefinedSignals").GetValue(editor))));

            using (var form = new Form { Width = 800, Height = 600 })
            {
                editor.Dock = DockStyle.Fill;
                form.Controls.Add(editor);
                form.Show();
                var control = (Control)editorType.GetField("signalEditorControl", Members).GetValue(editor);
                control.Focus();
                Application.DoEvents();
                control.Refresh();

                // The painted signal column of the first bit is where a drag groups signals.
                object area = ((IEnumerable)control.GetType().GetField("editAreas", Members).GetValue(control)).Cast<object>()
                    .First(a => (bool)a.GetType().GetProperty("CanCreate").GetValue(a) && a.GetType().GetProperty("Context").GetValue(a) == bits[0]);
                var rectangle = (Rectangle)area.GetType().GetProperty("Area").GetValue(area);
                var start = new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + 2);
                var end = new Point(start.X, start.Y + 3 * 16);
                Mouse(control, "OnMouseDown", start);
                Mouse(control, "OnMouseMove", end);
                Mouse(control, "OnMouseUp", end);

                editor.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<Control>()).SelectMany(c => c.Controls.OfType<Button>())
                    .Single(b => b.DialogResult == DialogResult.OK).PerformClick();
            }

            return saved;
        }

        private static void Mouse(Control control, string handler, Point location)
        {
            control.GetType().GetMethod(handler, Members).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, location.X, location.Y, 0) });
        }
    }
}
