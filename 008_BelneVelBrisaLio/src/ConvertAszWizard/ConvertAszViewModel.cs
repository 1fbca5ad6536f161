/*
 * Holds the source and target file names for the conversion wizard pages plus a validity flag, and
 * raises PropertyChanged only on actual changes. Only the source setter affects validity: an
 * existing path marks the model valid, while a missing path marks it invalid and throws.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace BelneVel.BrisaLio.ConvertAszWizard
{
    class ConvertAszViewModel : INotifyPropertyChanged
    {
        public string SourceFileName
        {
            get
            {
                return sourceFileName;
            }
            set
            {
                // Assigning the current value returns early, so the file is not checked again and
                // no event is raised.
                if (sourceFileName == value)
                {
                    return;
                }
                // IsValid is cleared before throwing, so listeners see the invalid state while the
                // old file name is kept.
                if (!File.Exists(value))
                {
                    IsValid = false;
                    throw new ArgumentException(string.Format(Properties.Resources.ErrorImportingFileNotFound, value));
                }
                sourceFileName = value;
                IsValid = true;
                FirePropertyChanged(nameof(SourceFileName));
            }
        }

        public string TargetFileName
        {
            get
            {
                return targetFileName;
            }
            set
            {
                if (targetFileName == value)
                {
                    return;
                }
                targetFileName = value;
                FirePropertyChanged(nameof(TargetFileName));
            }
        }

        /// <summary>
        /// The private setter means validity changes only through SourceFileName.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return isValid;
            }
            private set
            {
                if (isValid == value)
                {
                    return;
                }
                isValid = value;
                FirePropertyChanged(nameof(IsValid));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private string sourceFileName;
        private string targetFileName;
        private bool isValid;
    }
}
