#region Usings

using System;
using System.IO;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Parsing;

#endregion

namespace BelneVel.EditorsAdapter.KrlModelManagers
{
    /// <summary>
    ///     A KRL file of a repository read and written on the file system (the default source of the
    ///     <see cref="RepositoryKrlModelManager" />); the file keeps its encoding when written.
    /// </summary>
    internal class RepositoryFileSource : IKrlSource
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="RepositoryFileSource" /> class.
        /// </summary>
        /// <param name="filePath">The file's path.</param>
        public RepositoryFileSource(string filePath)
        {
            this.FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
        }

        /// <inheritdoc />
        public event EventHandler<KrlSourceChangedEventArgs> Changed;

        /// <inheritdoc />
        public string FilePath { get; }

        /// <inheritdoc />
        public bool IsReadOnly => !File.Exists(this.FilePath) || new FileInfo(this.FilePath).IsReadOnly;

        /// <inheritdoc />
        public bool Exists => File.Exists(this.FilePath);

        /// <inheritdoc />
        public string Name => this.GetType().Name;

        /// <inheritdoc />
        public string Text
        {
            get
            {
                using (var stream = File.OpenRead(this.FilePath))
                {
                    return StreamEncoding.ReadToEnd(stream);
                }
            }

            set
            {
                System.Text.Encoding encoding;
                using (var stream = File.OpenRead(this.FilePath))
                {
                    StreamEncoding.ReadToEnd(stream, out encoding);
                }

                File.WriteAllText(this.FilePath, value, encoding);
                this.Changed?.Invoke(this, new KrlSourceChangedEventArgs(this.FilePath, this, ModelUpdateMode.Copy));
            }
        }

        /// <inheritdoc />
        public void UpdateComplete(KrlModel model)
        {
        }
    }
}
