using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.RuntimeTools.HexEditor
{
    /// <summary>
    /// Hex editor of a controller file of the project: the file's bytes as lines of offset, 16 hex
    /// bytes and their ASCII text. The hex columns can be edited; saving writes the bytes back into
    /// the project's file.
    /// </summary>
    public class HexEditorView : UserControl, ICanSave, IDisposable
    {
        /// <summary>Bytes per line of the dump.</summary>
        public const int BytesPerLine = 16;

        private readonly HexEditorComponent component;
        private readonly IExternalFile externalFile;
        private readonly TextBox textBox;
        private bool isDirty;
        private bool loading;

        public HexEditorView(HexEditorComponent component, IExternalFile externalFile)
        {
            this.component = component ?? throw new ArgumentNullException(nameof(component));
            this.externalFile = externalFile ?? throw new ArgumentNullException(nameof(externalFile));
            this.textBox = new TextBox
            {
                FontFamily = new FontFamily("Consolas, Courier New"),
                AcceptsReturn = true,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            this.textBox.TextChanged += (sender, e) =>
            {
                if (!this.loading)
                {
                    this.SetDirty(true);
                }
            };
            this.Content = this.textBox;
            this.Reload();
        }

        public event EventHandler IsDirtyChanged;

        public bool IsDirty => this.isDirty;

        /// <summary>The file shown.</summary>
        public IExternalFile ExternalFile => this.externalFile;

        /// <summary>Reads the project's file again and shows its dump.</summary>
        public void Reload()
        {
            byte[] bytes;
            using (var stream = this.externalFile.GetArchiveFile(this.component.ObjectStore).OpenRead())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                bytes = memory.ToArray();
            }

            this.loading = true;
            this.textBox.Text = ToHexDump(bytes);
            this.loading = false;
            this.SetDirty(false);
        }

        /// <summary>Writes the bytes of the edited dump into the project's file.</summary>
        /// <exception cref="FormatException">A hex column holds no hex byte.</exception>
        public void Save()
        {
            byte[] bytes = FromHexDump(this.textBox.Text);
            using (var stream = this.externalFile.GetArchiveFile(this.component.ObjectStore).OpenWrite())
            {
                stream.SetLength(0);
                stream.Write(bytes, 0, bytes.Length);
            }

            this.SetDirty(false);
        }

        public void Dispose()
        {
            this.IsDirtyChanged = null;
        }

        /// <summary>
        /// Lines of "offset: hex bytes  ascii", e.g. "00000000: 41 42  AB".
        /// </summary>
        public static string ToHexDump(byte[] bytes)
        {
            var builder = new StringBuilder();
            for (int offset = 0; offset < bytes.Length; offset += BytesPerLine)
            {
                int count = Math.Min(BytesPerLine, bytes.Length - offset);
                builder.Append(offset.ToString("X8", CultureInfo.InvariantCulture)).Append(':');
                for (int i = 0; i < BytesPerLine; i++)
                {
                    builder.Append(i < count ? " " + bytes[offset + i].ToString("X2", CultureInfo.InvariantCulture) : "   ");
                }

                builder.Append("  ");
                for (int i = 0; i < count; i++)
                {
                    byte b = bytes[offset + i];
                    builder.Append(b >= 0x20 && b < 0x7F ? (char)b : '.');
                }

                builder.AppendLine();
            }

            return builder.ToString();
        }

        /// <summary>
        /// The bytes of a dump written by <see cref="ToHexDump"/>: the hex columns between the
        /// offset's colon and the ASCII text of each line.
        /// </summary>
        public static byte[] FromHexDump(string dump)
        {
            var bytes = new List<byte>();
            foreach (string rawLine in (dump ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = rawLine.IndexOf(':');
                string rest = colon >= 0 ? rawLine.Substring(colon + 1) : rawLine;
                // The hex columns are the 3 * 16 characters after the colon; the ASCII text follows.
                string hexPart = rest.Substring(0, Math.Min(3 * BytesPerLine, rest.Length));
                foreach (string token in hexPart.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    bytes.Add(byte.Parse(token, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                }
            }

            return bytes.ToArray();
        }

        private void SetDirty(bool value)
        {
            if (this.isDirty != value)
            {
                this.isDirty = value;
                this.IsDirtyChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
