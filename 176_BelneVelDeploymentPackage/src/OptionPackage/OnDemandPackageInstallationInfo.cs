/*
 * Holds the progress and outcome of one on-demand package installation and raises PropertyChanged
 * for UI binding. Source and target paths, plus an optional temp directory, are fixed at
 * construction. Progress is reported as a raw count against ProgressMaximumValue and turned into a
 * whole-number percentage.
 */
using System;
using System.ComponentModel;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public class OnDemandPackageInstallationInfo : INotifyPropertyChanged
    {
        private int actualProgress;
        private Exception exception;
        private Version packageVersion;
        private double percentage;

        /// <summary>
        /// The parameterless form leaves SourceFile, TargetFile and TempDirectory null.
        /// </summary>
        public OnDemandPackageInstallationInfo()
        { }
        public OnDemandPackageInstallationInfo([JetBrains.Annotations.NotNull] string sourceFile, [JetBrains.Annotations.NotNull] string targetFile)
        {
            SourceFile = sourceFile ?? throw new ArgumentNullException(nameof(sourceFile));
            TargetFile = targetFile ?? throw new ArgumentNullException(nameof(targetFile));
        }

        /// <summary>
        /// Source and target are only checked for null, while the temp directory must also be
        /// non-empty.
        /// </summary>
        public OnDemandPackageInstallationInfo([JetBrains.Annotations.NotNull] string sourceFile, [JetBrains.Annotations.NotNull] string targetFile, [JetBrains.Annotations.NotNull] string tempDirectory)
        {
            SourceFile = sourceFile ?? throw new ArgumentNullException(nameof(sourceFile));
            TargetFile = targetFile ?? throw new ArgumentNullException(nameof(targetFile));
            
            if (string.IsNullOrEmpty(tempDirectory))
                throw new ArgumentException("Value cannot be null or empty.", nameof(tempDirectory));

            TempDirectory = tempDirectory;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only Percentage raises a change; ActualProgress itself does not notify.
        /// ProgressMaximumValue must be set first and be non-zero: a zero maximum gives NaN or
        /// Infinity, which Convert.ToInt32 rejects with an OverflowException. Example: 30 of 120
        /// gives 0.25 * 100 = 25; Convert.ToInt32 rounds halves to even.
        /// </summary>
        public int ActualProgress
        {
            get => actualProgress;
            set
            {
                actualProgress = value;
                Percentage = Convert.ToInt32((((double)value) / ProgressMaximumValue) * 100);
            }
        }
        public Exception Exception
        {
            get => exception;
            set
            {
                if (ReferenceEquals(exception, value))
                    return;
                exception = value;
                OnPropertyChanged(nameof(Exception));
            }
        }
        public Version PackageVersion
        {
            get => packageVersion;
            set
            {
                // System.Version overloads ==, so an equal version number in a new object raises
                // no change.
                if (value == packageVersion)
                    return;
                packageVersion = value;
                OnPropertyChanged(nameof(PackageVersion));
            }
        }
        /// <summary>
        /// No equality check, so every progress update notifies even when the percentage is
        /// unchanged.
        /// </summary>
        public double Percentage
        {
            get => percentage;
            set
            {
                percentage = value;
                OnPropertyChanged(nameof(Percentage));
            }
        }
        public int ProgressMaximumValue { get; set; }
        public string SourceFile { get; }
        public string TargetFile { get; }
        public string TempDirectory { get; }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
