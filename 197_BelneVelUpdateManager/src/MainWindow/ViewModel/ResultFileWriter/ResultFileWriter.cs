/*
 * Writes an in-memory result into a file under a folder chosen by an exchangeable path strategy,
 * and returns the file's full path. The default strategy is the temporary-path strategy. Existence
 * checks, folder creation and stream opening all go through the injected file, directory and
 * stream abstractions.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.MainWindow.ViewModel.ResultFileWriter
{
    [UsedImplicitly]
    // ReSharper disable once ClassNeverInstantiated.Global
    public class ResultFileWriter : IResultFileWriter
    {
        private readonly IFile file;

        private readonly IDirectory directory;

        private readonly IFileStreamFactory fileStreamFactory;

        private IResultWriterStrategy resultWriterStrategy;

        [NotNull]
        public IResultWriterStrategy ResultWriterStrategy
        {
            get { return resultWriterStrategy; }
            set
            {
                // Null is rejected, so WriteToFile can always call GetPath on the current
                // strategy.
                resultWriterStrategy = value ?? throw new ArgumentNullException(nameof(value));
            }
        }

        public ResultFileWriter([NotNull] IFileStreamFactory fileStreamFactory, [NotNull] IFile file, [NotNull] IDirectory directory)
        {
            this.fileStreamFactory = fileStreamFactory ?? throw new ArgumentNullException(nameof(fileStreamFactory));

            this.file = file ?? throw new ArgumentNullException(nameof(file));

            this.directory = directory ?? throw new ArgumentNullException(nameof(directory));

            ResultWriterStrategy = new TempPathStrategy();
        }

        public string WriteToFile(MemoryStream stream, string fileName)
        {
            var path = Path.Combine(ResultWriterStrategy.GetPath(), fileName);

            // An existing file is left as it is. Its path is returned and the stream's content is
            // not written.
            if (file.Exists(path))
            {
                return path;
            }

            var targetDirectory = Path.GetDirectoryName(path);

            // GetDirectoryName returns null for a root path, and then no folder is created.
            if (targetDirectory != null && !directory.Exists(targetDirectory))
            {
                directory.CreateDirectory(targetDirectory);
            }

            using (var resultReportFileStream =
                    fileStreamFactory.Create(path, FileMode.Create, FileAccess.Write))
            {
                // MemoryStream.WriteTo copies the whole buffer, whatever the stream's current
                // position is.
                stream.WriteTo(resultReportFileStream);
            }


            return path;
        }
    }
}
