using System.IO;
using System.Text;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.UpdateManager.FileImporter.Model
{
    /// <summary>
    /// How a target list file is read: the file, its encoding, a header row, and separated or fixed-width columns.
    /// </summary>
    public class ReadingOptions : NotifyPropertyChanged, IReadingOptions
    {
        private int columnWidth;
        private Encoding encoding = Encoding.UTF8;
        private bool hasHeader;
        private string importFile;
        private SeparationMode separationMode;
        private SeparatorInfo separator = SeparatorInfo.SemiColon;

        public int ColumnWidth
        {
            get => columnWidth;
            set { columnWidth = value; FirePropertyChanged(); }
        }

        public Encoding Encoding
        {
            get => encoding;
            set { encoding = value; FirePropertyChanged(); }
        }

        public bool HasHeader
        {
            get => hasHeader;
            set { hasHeader = value; FirePropertyChanged(); }
        }

        public string ImportFile
        {
            get => importFile;
            set { importFile = value; FirePropertyChanged(); }
        }

        public SeparationMode SeparationMode
        {
            get => separationMode;
            set { separationMode = value; FirePropertyChanged(); }
        }

        public SeparatorInfo Separator
        {
            get => separator;
            set { separator = value; FirePropertyChanged(); }
        }

        /// <summary>
        /// The file exists, has an encoding, and its columns are defined: a separator, or a positive width.
        /// </summary>
        public bool IsValid() =>
            !string.IsNullOrEmpty(ImportFile) && File.Exists(ImportFile) && Encoding != null
            && (SeparationMode == SeparationMode.Separated ? Separator != null : ColumnWidth > 0);
    }
}
