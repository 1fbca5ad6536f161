using System;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Provides data for a change of a KRL module.
    /// </summary>
    public class KrlModuleChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KrlModuleChangedEventArgs"/> class.
        /// </summary>
        /// <param name="sourceFile">The source file that was changed.</param>
        public KrlModuleChangedEventArgs(ISourceFile sourceFile)
        {
            SourceFile = sourceFile;
            // Each constructor sets only its own flag, so exactly one of SourceFileChanged and
            // DatFileChanged is true.
            SourceFileChanged = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlModuleChangedEventArgs"/> class.
        /// </summary>
        /// <param name="datFile">The DAT file that was changed.</param>
        public KrlModuleChangedEventArgs(IDatFile datFile)
        {
            DatFile = datFile;
            DatFileChanged = true;
        }

        /// <summary>
        /// Gets the DAT file that was changed.
        /// </summary>
        public IDatFile DatFile { get; }

        /// <summary>
        /// Gets whether the <see cref="DatFile"/> was changed.
        /// </summary>
        public bool DatFileChanged { get; }

        /// <summary>
        /// Gets the source file that was changed.
        /// </summary>
        public ISourceFile SourceFile { get; }

        /// <summary>
        /// Gets whether the <see cref="SourceFile"/> was changed.
        /// </summary>
        public bool SourceFileChanged { get; }
    }

    /// <summary>
    /// Provides data for the change of an <see cref="IKrlSource"/>.
    /// </summary>
    public class KrlSourceChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KrlSourceChangedEventArgs"/> class.
        /// </summary>
        /// <param name="filePath">The file path of the source.</param>
        /// <param name="source">The source.</param>
        public KrlSourceChangedEventArgs([NotNull] string filePath, [NotNull] IKrlSource source) :
            this(filePath, source, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlSourceChangedEventArgs"/> class.
        /// </summary>
        /// <param name="filePath">The file path of the source.</param>
        /// <param name="source">The source.</param>
        public KrlSourceChangedEventArgs([NotNull] string filePath, [NotNull] IKrlSource source, ModelUpdateMode? updateMode)
        {
            FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
            Source = source ?? throw new ArgumentNullException(nameof(source));
            // Null means the receiver chooses the update mode; KrlModelManager then uses its own
            // UpdateMode.
            UpdateMode = updateMode;
        }

        /// <summary>
        /// Gets the file path of the source.
        /// </summary>
        [NotNull]
        public string FilePath { get; }
        /// <summary>
        /// Gets the source.
        /// </summary>
        [NotNull]
        public IKrlSource Source { get; }
        public ModelUpdateMode? UpdateMode { get; }
    }
}
