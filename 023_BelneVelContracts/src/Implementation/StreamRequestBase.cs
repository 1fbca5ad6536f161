/*
 * Base for streamed message contracts. It holds a body stream and, when built from a temporary
 * file, opens that file for reading and deletes it on disposal. Subclasses expose the stream field
 * as their message body. Dispose closes the stream and then deletes the file. The finalizer path
 * releases nothing, because all cleanup sits under the disposing branch.
 */
using System;
using System.IO;
using System.ServiceModel;
using JetBrains.Annotations;

namespace BelneVel.Contracts.Implementation
{
    [MessageContract]
    public abstract class StreamRequestBase : IDisposable
    {
        #region Fields

        /// <summary>
        /// Protected internal so subclasses can back their body property with it; null until it is
        /// assigned or opened from the temporary file.
        /// </summary>
        protected internal Stream byteStream;

        private readonly FileInfo tempFileInfo;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Creates an instance of <see cref="StreamRequestBase"/>.
        /// </summary>
        protected StreamRequestBase()
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="StreamRequestBase"/>.
        /// </summary>
        protected StreamRequestBase([NotNull] FileInfo tempFileInfo)
        {
            if (tempFileInfo == null) throw new ArgumentNullException("tempFileInfo");
            this.tempFileInfo = tempFileInfo;
            // If the file does not exist, the stream stays null.
            if (this.tempFileInfo.Exists)
            {
                byteStream = this.tempFileInfo.OpenRead();
            }
        }

        /// <summary>
        /// Function to free handles
        /// </summary>
        ~StreamRequestBase()
        {
            Dispose(false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Deletes temporary file and closes the opened stream.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because managed cleanup has already run.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Methods

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // free managed resources
                if( byteStream != null)
                {
                    byteStream.Close();
                    byteStream = null;
                }

                if (tempFileInfo != null)
                    tempFileInfo.Delete();
            }
        }

        #endregion
    }
}
