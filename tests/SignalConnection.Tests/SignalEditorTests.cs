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
            var group = Assert.Single(Edit(DragOverTheFirstThreeBits));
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
            Assert.Empty(Edit(DragOverTheFirstThreeBits, "EL1008\\Input 2"));
        }

        /// <summary>
        /// A click on the first bit's name opens the name box; the new name, confirmed with Enter, makes the bit a
        /// user-defined signal of that name, which OK hands over.
        /// </summary>
        [Fact]
        public void ABitIsRenamedInItsNameBox()
        {
            var renamed = Assert.Single(Edit((control, bits) =>
            {
                Rectangle name = Area(control, bits[0], "Name");
                Mouse(control, "OnMouseUp", new Point(name.X + 2, name.Y + 2));
                var box = control.Controls.OfType<TextBox>().Single();
                box.Text = "Start";
                typeof(Control).GetMethod("OnKeyPress", Members).Invoke(box, new object[] { new KeyPressEventArgs('\r') });
            }));
            Assert.Equal("Start", renamed.Name);
            Assert.Equal(0, renamed.Address.TotalBitOffset);
            Assert.Equal(1, renamed.UsedBitWidth);
        }

        /// <summary>
        /// Escape pressed while dragging over three bits takes the grouping back: the release that follows groups
        /// nothing, and OK hands no user-defined signal over.
        /// </summary>
        [Fact]
        public void EscapeDuringADragGroupsNothing()
        {
            Assert.Empty(Edit((control, bits) =>
            {
                Rectangle signal = Area(control, bits[0], "Signal");
                var start = new Point(signal.X + signal.Width / 2, signal.Y + 2);
                var end = new Point(start.X, start.Y + 3 * 16);
                Mouse(control, "OnMouseDown", start);
                Mouse(control, "OnMouseMove", end);
                typeof(Control).GetMethod("OnKeyPress", Members).Invoke(control, new object[] { new KeyPressEventArgs((char)Keys.Escape) });
                Mouse(control, "OnMouseUp", end);
            }));
        }

        /// <summary>
        /// Renaming a byte channel and changing its data type in one modify keeps both: the channel becomes a
        /// user-defined signal with the new name and type, still on that channel.
        /// </summary>
        [Fact]
        public void ARenameWithATypeChangeKeepsTheNewName()
        {
            var terminal = Mock.Of<IDtmProxy>(d => d.SystemTag == "EL3102");
            var channel = Mock.Of<ILandaliaProcessChannelProxy>(s => s.Name == "Value 1" && s.FullName == "EL3102\\Value 1" && s.IOType == IOType.Input
                && s.DataType == IecType.Byte && s.UsedBitWidth == 8 && s.Address == new SignalAddress(0) && s.Dtm == terminal);
            var signals = new List<IFdtSignal> { channel };
            var modify = new BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalManipulation.SignalManipulationModify(
                Mock.Of<IFdtTreeItem>(), signals, new[] { channel });

            Assert.True(modify.ModifySignal(channel, "Level", IecType.SInt));

            var modified = Assert.IsAssignableFrom<IUserDefinedFdtSignal>(Assert.Single(signals));
            Assert.Equal("Level", modified.Name);
            Assert.Equal(IecType.SInt, modified.DataType);
            Assert.Same(channel, modified.OriginalSignal);
        }

        /// <summary>A drag from the first bit's signal column (where a drag groups signals) three rows down.</summary>
        private static void DragOverTheFirstThreeBits(Control control, IList<ILandaliaProcessChannelProxy> bits)
        {
            Rectangle signal = Area(control, bits[0], "Signal");
            var start = new Point(signal.X + signal.Width / 2, signal.Y + 2);
            var end = new Point(start.X, start.Y + 3 * 16);
            Mouse(control, "OnMouseDown", start);
            Mouse(control, "OnMouseMove", end);
            Mouse(control, "OnMouseUp", end);
        }

        /// <summary>The painted area of the given kind (the editor's <c>AreaEditProperty</c>) for a signal.</summary>
        private static Rectangle Area(Control control, IFdtSignal signal, string kind)
        {
            object area = ((IEnumerable)control.GetType().GetField("editAreas", Members).GetValue(control)).Cast<object>()
                .First(a => a.GetType().GetProperty("DataContent").GetValue(a).ToString() == kind && a.GetType().GetProperty("Context").GetValue(a) == signal);
            return (Rectangle)area.GetType().GetProperty("Area").GetValue(area);
        }

        /// <summary>
        /// The editor over the eight bit inputs of a digital input terminal (one connected, if named), shown in a window:
        /// the edit, then OK; returns what the save handler got.
        /// </summary>
        private static List<IUserDefinedFdtSignal> Edit(Action<Control, IList<ILandaliaProcessChannelProxy>> edit, string connected = null)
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

                edit(control, bits);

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
