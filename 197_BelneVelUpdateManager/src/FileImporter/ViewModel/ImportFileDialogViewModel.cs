using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.FileImporter.Model;
using Syritia.UIFramework.Dialogs;

namespace BelneVel.UpdateManager.FileImporter.ViewModel
{
    /// <summary>
    /// The target list import: the file is read again whenever a reading option changes, the user
    /// assigns columns to the target values, and Import converts the rows to connection infos.
    /// </summary>
    public class ImportFileDialogViewModel : NotifyPropertyChanged
    {
        [NotNull] private readonly IMessageBox messageBox;
        [NotNull] private readonly IDataConverter converter;
        private ICollection<TargetConnectionInfo> connectionInfos;

        public ImportFileDialogViewModel([NotNull] IReadingOptions options, [NotNull] IConverterOptions converterOptions,
            [NotNull] IMessageBox messageBox)
            : this(options, converterOptions, messageBox, new CsvReader(options), new DataConverter())
        {
        }

        public ImportFileDialogViewModel([NotNull] IReadingOptions options, [NotNull] IConverterOptions converterOptions,
            [NotNull] IMessageBox messageBox, [NotNull] ICsvReader reader, [NotNull] IDataConverter converter)
        {
            Options = options ?? throw new ArgumentNullException(nameof(options));
            ConverterOptions = converterOptions ?? throw new ArgumentNullException(nameof(converterOptions));
            this.messageBox = messageBox ?? throw new ArgumentNullException(nameof(messageBox));
            Reader = reader ?? throw new ArgumentNullException(nameof(reader));
            this.converter = converter ?? throw new ArgumentNullException(nameof(converter));
            Options.PropertyChanged += (sender, e) => ReadFile();
            ImportCommand = new RelayCommand(x => Import(), x => Reader.ReadLineCount > 0);
            CancelCommand = new RelayCommand(x => CloseRequest?.Invoke(this, false));
            ReadFile();
        }

        /// <summary>
        /// Raised with true when the import is accepted, false when it is cancelled.
        /// </summary>
        public event EventHandler<bool> CloseRequest;

        public ICommand CancelCommand { get; }

        /// <summary>
        /// The targets converted by the last accepted import.
        /// </summary>
        public ICollection<TargetConnectionInfo> ConnectionInfos
        {
            get => connectionInfos;
            private set
            {
                connectionInfos = value;
                FirePropertyChanged(nameof(ConnectionInfos));
            }
        }

        [NotNull]
        public IConverterOptions ConverterOptions { get; }

        /// <summary>
        /// The column numbers a value can be taken from; -1 leaves the value out.
        /// </summary>
        public IEnumerable<int> ColumnIndexes => Enumerable.Range(-1, Reader.FirstRow.Count + 1);

        public IEnumerable<Encoding> Encodings { get; } = new[] { Encoding.UTF8, Encoding.Default, Encoding.Unicode, Encoding.ASCII };

        public ICommand ImportCommand { get; }

        [NotNull]
        public IReadingOptions Options { get; }

        [NotNull]
        public ICsvReader Reader { get; }

        public IEnumerable<SeparationMode> SeparationModes { get; } = (SeparationMode[]) Enum.GetValues(typeof(SeparationMode));

        public IEnumerable<SeparatorInfo> Separators => SeparatorInfo.All;

        /// <summary>
        /// Reads the file when the options allow it, else clears what was read.
        /// </summary>
        public void ReadFile()
        {
            if (Reader.CanRead())
            {
                Reader.Read();
            }
            else
            {
                Reader.Clear();
            }

            FirePropertyChanged(nameof(ColumnIndexes));
        }

        /// <summary>
        /// Converts the rows read; when the columns do not fit the table the user is told and the
        /// dialog stays open.
        /// </summary>
        public bool Import()
        {
            if (!Reader.CanRead() || !converter.CanConvert(Reader.CsvData, ConverterOptions))
            {
                messageBox.Show(CommonResources.UpdateManager_ImportFileDialog_WrongReadingOptionsText,
                    CommonResources.UpdateManager_ImportFileDialog_WrongReadingOptionsCaption,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            ConnectionInfos = converter.Convert(Reader.CsvData, ConverterOptions);
            CloseRequest?.Invoke(this, true);
            return true;
        }
    }
}
