using System;
using System.IO;
using BelneVel.KrcFileLib.Implementation;
using System.Security;

namespace BelneVel.KrcFileLib
{
    /// <summary>
    /// Exposes a Stream around a file on KRC, supporting both synchronous and asynchronous read and write operations.
    /// </summary>
	public class KRCFileStream : Stream
	{
        /// <summary>
        /// isKrc is true only when the file is a KRL module held in a MemoryStream and copied back
        /// to the controller on flush; otherwise innerStream is a plain FileStream.
        /// </summary>
        private bool isKrc;
		/// <summary>
		/// Set by every write and by SetLength, and cleared once Flush has copied the buffer back;
		/// Dispose flushes only while it is set.
		/// </summary>
		private bool mustWrite;
		/// <summary>
		/// These flags hold the inverse of a single access kind: noReadAccess is false only for
		/// FileAccess.Read, and noWriteAccess is false only for FileAccess.Write. So ReadWrite sets
		/// both to true.
		/// </summary>
		private bool noReadAccess;
		private bool noWriteAccess;
        private bool skipKrlAnalyses;
        /// <summary>
        /// Handle kept open on the module while the stream lives; Flush closes it and reopens it
        /// around the copy.
        /// </summary>
        private KRCFileContent fileContent;
        private string fullPath;
        /// <summary>
        /// Null after Dispose, and every member uses that null to tell whether the stream is
        /// closed.
        /// </summary>
        private Stream innerStream;

        //
        // Constructors...
        //

        /// <summary>
        /// Opens a file on KRC, with this stream having a specified path, file mode, access rights and sharing permission.
        /// </summary>
        /// <param name="fileName">A relative or absolute path for the file that the current <see cref="KRCFileStream"/> object will encapsulate.</param>
        /// <param name="mode">A constant that determines how to open or create the file.</param>
        /// <param name="access">A constant that determines how the file can be accessed by the <see cref="KRCFileStream"/> object. This also determines the values returned by the <see cref="CanRead"/> and <see cref="CanWrite"/> properties.</param>
        public KRCFileStream(string fileName, FileMode mode, FileAccess access)
         {
            if (fileName == null) 
            {
                throw new ArgumentNullException("fileName");
            }
            if (fileName == string.Empty)
            {
                throw new ArgumentOutOfRangeException("fileName", fileName, "fileName is empty!");
            }
            // An absolute controller path is refused here, while a relative path is expanded
            // further down, so callers must pass a relative name.
            if (SystemInfo.IsAbsoluteKRCPath(fileName))
            {
                throw new ArgumentOutOfRangeException("fileName", fileName, "Direct mirror file Access Not allowed!");
            }
            // Only a valid module name goes down the buffered route, and only when the file is
            // missing or is really a KRL module; anything else falls through to a direct
            // FileStream.
            if (SystemInfo.IsKRCPath(fileName, true) && SystemInfo.IsValidKRLModuleName(fileName))
            {
                KRCFileInfo info = new KRCFileInfo(fileName);
                bool alreadyExist = info.Exists;
                // A new file with a module name is buffered too, so that it reaches the controller
                // through the copy on flush.
                if ((!alreadyExist) || info.IsKRLModule)
                {
                    this.fullPath = SystemInfo.ExpandToKRCPath(fileName, true);
                    this.isKrc = true;
                    InitMemoryStream(mode, access, alreadyExist);
                    return;
                }
            }
            this.fullPath = SystemInfo.ExpandToAbsoluteKRCPath(fileName);
            // These flags follow the same inverted meaning as in InitMemoryStream, and CanRead and
            // CanWrite rely on it.
            this.noReadAccess = access != FileAccess.Read;
            this.noWriteAccess = access != FileAccess.Write;
            this.innerStream = new FileStream(this.fullPath, mode, access);
        }

        /// <summary>
        /// Opens a file on KRC, with this stream having a specified path and file mode with read/write or write access.
        /// </summary>
        /// <param name="fileName">A relative or absolute path for the file that the current <see cref="KRCFileStream"/> object will beencapsule.</param>
        /// <param name="mode">A constant that determines how to open or create the file.</param>
        public KRCFileStream(string fileName, FileMode mode) : this(fileName, mode, ((mode == FileMode.Append) || (mode == FileMode.Truncate)) ? FileAccess.Write : FileAccess.ReadWrite)
        {
        }

        /// <summary>
        /// Opens a file on KRC, with this stream having a specified path and file mode with read/write or write access.
        /// </summary>
        /// <param name="fileName">A relative or absolute path for the file that the current <see cref="KRCFileStream"/> object will beencapsule.</param>
        public KRCFileStream(string fileName) : this(fileName, FileMode.Open)
        {
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~KRCFileStream()
        {
            // Disposing only while the inner stream is still open keeps a stream that was already
            // closed from being torn down a second time.
            if (innerStream != null)
            {
                Dispose(false);
            }
        }

		//
		// Stream Properties...
		//

		/// <summary>
		/// Gets a value indicating whether the current stream supports reading.
		/// </summary>
        /// <returns><b>true</b> if the stream supports reading; otherwise <b>false</b>.</returns>
        public override bool CanRead
		{
			get
			{
                if (innerStream==null)
                {
				    return false;
                }
				// noWriteAccess is true for Read and for ReadWrite, so reading is allowed unless
				// the stream was opened Write only.
				return innerStream.CanRead && this.noWriteAccess;
            }
		}

		/// <summary>
		/// Gets a value indicating whether the current stream supports seeking.
		/// </summary>
        /// <returns><b>true</b> if the stream supports seeking; otherwise <b>false</b>.</returns>
		public override bool CanSeek
		{
			get
			{
                if (innerStream==null)
                {
				    return false;
                }
				return innerStream.CanSeek;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the current stream supports writing.
		/// </summary>
        /// <returns><b>true</b> if the stream supports writing; otherwise <b>false</b>.</returns>
        public override bool CanWrite
		{
			get
			{
                if (innerStream==null)
                {
				    return false;
                }
				// noReadAccess is true for Write and for ReadWrite, so writing is allowed unless
				// the stream was opened Read only.
				return innerStream.CanWrite && this.noReadAccess;
			}
		}

		/// <summary>
		/// Gets the length in bytes of the stream.
		/// </summary>
        /// <remarks>A long value representing the length of the stream in bytes.</remarks>
        /// <exception cref="NotSupportedException">A class derived from Stream does not support seeking. </exception>
        /// <exception cref="ObjectDisposedException">Methods were called after the stream was closed. </exception>
        public override long Length
		{
			get
			{
				this.ErrorIfClosed();
				return innerStream.Length;
			}
		}

		/// <summary>
		/// Gets or sets the position within the current stream.
		/// </summary>
        /// <returns>The current position within the stream.</returns>
        /// <exception cref="IOException">An I/O error occurs.</exception>
        ///<exception cref="NotSupportedException">The stream does not support seeking. </exception>
        /// <exception cref="ObjectDisposedException">Methods were called after the stream was closed. </exception>
        /// <exception cref="ArgumentOutOfRangeException">The position is set to a negative value.</exception>
        public override long Position
		{
			get
			{
				this.ErrorIfClosed();
				return innerStream.Position;
			}
			set
			{
				this.ErrorIfClosed();
				innerStream.Position = value;
			}
		}
	
		/// <summary>
		/// Starts an asynchronous read operation.  (Consider using ReadAsync(System.Byte[],System.Int32,System.Int32) instead; see the Remarks section.)
		/// </summary>
        /// <param name="offset">The byte offset in <i>buffer</i> at which to begin reading.</param>
        /// <param name="count">The maximum number of bytes to read.</param>
        /// <param name="callback">An optional asynchronous callback, to be called when the read is complete.</param>
        /// <param name="state">A user provided object that distinguishes this particular asynchronous read request from other requests.</param>
        /// <param name="buffer">The buffer to read data into.</param>
        /// <remarks>
        /// <p>Callers should not call <see cref="EndRead"/> from inside the callback; <see cref="EndRead"/> will be automatically called when the <see cref="IAsyncResult"/> that this method returns is signaled.  Callers must still always call <see cref="EndRead"/>.</p>
        /// <p>One or more bytes will be read from the stream into <i>buffer</i>, starting at the byte given by the <i>offset</i> parameter.</p>
        /// <p><see cref="BeginRead"/> will return immediately, even if no bytes are available.  Depending on the type of stream, it may not be possible to read any data without blocking the calling thread.  <see cref="BeginRead"/> should only be called once for a given file handle.</p>
        /// <p>If the number of bytes requested is more than the number of bytes available, the callback will be invoked when all available bytes are filled.</p>
        /// <p>To determine how many bytes were read, you must call <see cref="EndRead"/>, which will block if the background read is not finished.</p>
        /// </remarks>
        /// <returns>An <see cref="IAsyncResult"/> that represents the asynchronous read, which could still be pending.</returns>
        /// <exception cref="ArgumentNullException"><i>buffer</i> is a null reference.</exception>
        /// <exception cref="NotSupportedException">The current Stream implementation does not support the read operation.</exception>
        /// <exception cref="ArgumentException"><i>buffer</i> is larger than the buffer size specified when the current stream was opened.</exception>
        /// <exception cref="IOException">An I/O error, such as an invalid <i>count</i>, the stream is closed, file system corruption occurs, or the disk is full.</exception>
		public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
		{
			this.ErrorIfClosed();
			return innerStream.BeginRead(buffer, offset, count, callback, state);
		}

        /// <summary>
        /// Starts an asynchronous write operation.  (Consider using WriteAsync(System.Byte[],System.Int32,System.Int32) instead; see the Remarks section.)
        /// </summary>
        /// <param name="offset">The byte offset in <i>buffer</i> from which to begin writing.</param>
        /// <param name="count">The maximum number of bytes to write.</param>
        /// <param name="callback">An optional asynchronous callback, to be called when the write is complete.</param>
        /// <param name="state">A state object for the file handle, useful with <see cref="EndWrite"/>.</param>
        /// <param name="buffer">The buffer to write data from.</param>
        /// <remarks>
        /// <p>If <i>callback</i> is not null, it will be called when the IAsyncResult returned by this method is signaled, which could be inside this method.</p>
        /// <p>One or more bytes will be written to the stream from <i>buffer</i>, starting at the byte given by the <i>offset</i> parameter.</p>
        /// <p>If the number of bytes to be written is zero, the callback is invoked without modifying the underlying stream.</p>
        /// <p>
        /// <see cref="BeginWrite"/> returns immediately, but should not return before the OS has copied <i>count</i> bytes from <i>buffer</i> into its internal memory buffers, which ensures that most callers can change the contents of their array immediately after this method returns.
        /// If there were previous queued asynchronous writes for the file handle, the data is queued, and this method will return immediately. 
        /// </p>
        /// <p>
        /// To determine how many bytes were written, you must call <see cref="EndWrite"/>, which will block if the background write is not finished.  You almost certainly should call <see cref="EndWrite"/> from your callback method.
        /// </p>
        /// </remarks>
        /// <returns>An <see cref="IAsyncResult"/> that represents the asynchronous write, which could still be pending.</returns>
        /// <exception cref="ArgumentNullException"><i>buffer</i> is a null reference.</exception>
        /// <exception cref="NotSupportedException">The current Stream implementation does not support the write operation.</exception>
        /// <exception cref="ObjectDisposedException">The stream was closed.</exception>
        /// <exception cref="IOException">An asynchronous write was queued at the end of the file stream, and the OS then extended the file, but failed due to a lack of disk space.</exception>
        public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
			this.ErrorIfClosed();
			return innerStream.BeginWrite(buffer, offset, count, callback, state);
		}

		/// <summary>
		/// Close the current stream and destroys the file stream associated with it.
		/// </summary>
        public override void Close()
		{
			this.Dispose(true);
		}

		/// <summary>
		/// Waits for the pending asynchronous read to complete (Consider using ReadAsync(System.Byte[],System.Int32,System.Int32) instead; see the Remarks section).
		/// </summary>
        /// <param name="asyncResult">The reference to the pending asynchronous request to finish.</param>
        /// <remarks>
        /// <p>
        /// <see cref="EndRead"/> will block until the read is complete.  We strongly recommend that you call <see cref="EndRead"/> once and only once for each call to <see cref="BeginRead"/>.
        /// Changing this behavior for pending asynchronous reads from the file handle results in undefined behavior.
        /// </p>
        /// <p>
        /// <see cref="EndRead"/> must be called by the same calling thread as the one that called <see cref="BeginRead"/>.
        /// If the calling thread is a ThreadPool thread, the calling thread must not exit before <see cref="EndRead"/> has been called.
        /// </p>
        /// <p><see cref="EndRead"/> will most likely not return 0.  If your application seems to abruptly stop using the
        /// file handle after <see cref="BeginRead"/> has been called, then consider changing your design to use
        /// synchronous calls if possible.  Otherwise, you will need to either call <see cref="EndRead"/> or handle the asynchronous callback very carefully.  Note that if you premptively exit your application, you may lose data.</p>
        /// </remarks>
        /// <returns>The number of bytes read from the stream, between zero (0) and the number of bytes you requested.
        /// <see cref="EndRead"/> will return 0 only at the end of the stream. Otherwise, it will block until at least one byte is available.</returns>
        /// <exception cref="ObjectDisposedException">The stream was closed.</exception>
        public override int EndRead(IAsyncResult asyncResult)
		{
			this.ErrorIfClosed();
			return innerStream.EndRead(asyncResult);
		}

		
		/// <summary>
		/// Ends an asynchronous write operation.  (Consider using WriteAsync(System.Byte[],System.Int32,System.Int32) instead; see the Remarks section.)
		/// </summary>
        /// <param name="asyncResult">A reference to the outstanding asynchronous I/O request.</param>
        /// <remarks>
        /// <p><see cref="EndWrite"/> must be called by the same calling thread as the one that called <see cref="BeginWrite"/>.
        /// If the calling thread is a ThreadPool thread, the calling thread must not exit before <see cref="EndWrite"/> has been called.</p>
        /// <p>
        /// <see cref="EndWrite"/> will block until the I/O has completed.  It is strongly recommended that you call
        /// <see cref="EndWrite"/> once and only once for each call to <see cref="BeginWrite"/>.  Changing this
        /// behavior for pending asynchronous reads from the file handle results in undefined behavior.
        /// </p>
        /// <p>Even after your callback method has returned, for best performance you should always call <see cref="EndWrite"/>, to prevent leaking resources.</p>
        /// </remarks>
        /// <exception cref="ObjectDisposedException">The stream was closed.</exception>
        public override void EndWrite(IAsyncResult asyncResult)
		{
			this.ErrorIfClosed();
			innerStream.EndWrite(asyncResult);
		}

		/// <summary>
		/// Clears buffers for this stream and causes any buffered data to be written to the underlying file.
		/// </summary>
        /// <remarks>If you have called <see cref="EndWrite"/> to do asynchronous writes to the file stream, and amount of data specified has been written into the file stream, this method will block until all such writes are acknowledged by the operating system.</remarks>
        /// <exception cref="ObjectDisposedException">Methods were called after the stream was closed.</exception>
        public override void Flush()
		{
			this.ErrorIfClosed();
            // A buffered module with no pending changes skips the copy; the MemoryStream flush in
            // the else branch does nothing for it.
            if (this.isKrc && this.mustWrite)
			{
                    if (this.fileContent != null)
                    {
                        // The module handle is closed before the copy and reopened in the finally
                        // block, so it is restored even when the copy throws.
                        this.fileContent.Close(false);
                    }
                    // The flag is cleared before the copy is tried, so a copy that fails is not
                    // retried by Dispose.
                    this.mustWrite = false;
                    try
                    {
                        ((MemoryStream)this.innerStream).Capacity = (int)this.innerStream.Length;
                        // Shrinking the capacity to the length makes GetBuffer return exactly the
                        // data and no spare bytes. For example, 10 bytes written into a buffer
                        // that has grown to 256 are copied as 10 bytes. A buffer created over an
                        // existing array cannot be resized, but Read-only streams never reach this
                        // point.
                        CopyFlags flags = CopyFlags.NoVersionCheck | CopyFlags.OverwriteExist | CopyFlags.OverwriteReadonly;
                        if (this.skipKrlAnalyses)
                        {
                            flags |= CopyFlags.NoKrlAnalysis;
                        }
                        KRCSyncFileCommands.CopyMem2File(((MemoryStream)this.innerStream).GetBuffer(), this.fullPath, flags); 

                    }
                    finally
                    {
                        if (this.fileContent != null)
                        {
                            OpenModes open = OpenModes.Raw;
                            // CanRead and CanWrite are read again here, so the reopened handle
                            // gets the same access as the stream.
                            if (this.CanRead)
                            {
                                open |= OpenModes.Read;
                            }
                            if (this.CanWrite)
                            {
                                open |= OpenModes.Write;
                            }
                            this.fileContent = new KRCFileContent(this.fullPath, open);
                        }
                    }
            }
            else
            {
                this.innerStream.Flush();
            }
		}

		/// <summary>
		/// Reads a block of bytes from the stream and writes the data in a given buffer.
		/// </summary>
        /// <param name="offset">The location in the buffer at which to begin writing the data read from the current stream.</param>
        /// <param name="count">The maximum number of bytes to read.</param>
        /// <param name="buffer">When this method returns, contains the specified byte array with the count values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
        /// <returns>The total number of bytes read into the buffer. This can be less than the number you requested if that many bytes are not currently available, or zero (0) if the end of the stream is reached.</returns>
        /// <exception cref="ArgumentException">The sum of offset and count is larger than the buffer length.</exception>
        /// <exception cref="ArgumentNullException">the array is a null reference.</exception>
        /// <exception cref="NotSupportedException">Timeouts are not supported by underlying stream.</exception>
        /// <exception cref="ObjectDisposedException">Methods were called after the stream was closed.</exception>
        public override int Read(byte[] buffer, int offset, int count)
		{
			this.ErrorIfClosed();
			return innerStream.Read(buffer, offset, count);
		}

		/// <summary>
		/// Reads a byte from the file and advances the read position one byte.
		/// </summary>
        /// <returns>Returns the byte, cast to an Int32, or -1 if reading from the end of the stream.</returns>
        /// <exception cref="NotSupportedException">The current Stream implementation does not support the read operation.</exception>
        /// <exception cref="ObjectDisposedException">The stream is closed.</exception>
        /// <exception cref="IOException">System error.</exception>
        public override int ReadByte()
		{
			this.ErrorIfClosed();
			return innerStream.ReadByte();
		}
  
		/// <summary>
		/// Sets the current position of this stream to the given value.
		/// </summary>
        /// <param name="offset">The point relative to <i>origin</i> to begin seeking from.</param>
        /// <param name="origin">Specifies the beginning, the end, or the current position as a reference point for <i>offset</i>, using a value of type <see cref="SeekOrigin"/>.</param>
        /// <returns>The new position in the stream.</returns>
        /// <exception cref="ObjectDisposedException">The stream is closed.</exception>
        public override long Seek(long offset, SeekOrigin origin)
		{
			this.ErrorIfClosed();
			return innerStream.Seek(offset, origin);
		}

		/// <summary>
		/// Sets the length of this stream to the given value.
		/// </summary>
        /// <param name="value">The new length of the stream.</param>
        /// <exception cref="ObjectDisposedException">Methods were called after the stream was closed.</exception>
        /// <exception cref="NotSupportedException">The stream does not support both writing and seeking, such as if the stream is constructed from a pipe or console output.</exception>
        /// <exception cref="ArgumentOutOfRangeException">The value of <i>value</i> is negative.</exception>
        /// <exception cref="IOException">An I/O error occurred.</exception>
        public override void SetLength(long value)
		{
			this.ErrorIfClosed();
			innerStream.SetLength(value);
			// Shortening or growing a module counts as a change that needs writing back, just as a
			// write does.
			this.mustWrite = true;
		}
		
		/// <summary>
		/// Writes a block of bytes to this stream using data from a buffer.
		/// </summary>
        /// <param name="offset">The location in the buffer to begin reading the data to be written.</param>
        /// <param name="count">The maximum number of bytes to write.</param>
        /// <param name="buffer">The buffer to write data from.</param>
        /// <exception cref="ArgumentException">The sum of offset and count is greater than the buffer length.</exception>
        /// <exception cref="ArgumentNullException"><i>buffer</i> is a null reference.</exception>
        /// <exception cref="NotSupportedException">The current Stream implementation does not support the write operation.</exception>
        /// <exception cref="ObjectDisposedException">Methods were called after the stream was closed.</exception>
        public override void Write(byte[] buffer, int offset, int count)
		{
			this.ErrorIfClosed();
			innerStream.Write(buffer, offset, count);
			this.mustWrite = true;
		}

		/// <summary>
		/// Writes a byte to the current position in the file stream.
		/// </summary>
        /// <param name="value">A byte to write to the stream.</param>
        /// <exception cref="NotSupportedException">The current Stream implementation does not support this method.</exception>
        public override void WriteByte(byte value)
		{
			this.ErrorIfClosed();
			innerStream.WriteByte(value);
			this.mustWrite = true;
		}

        /// <summary>
        /// Skips the Krl analysis of the file before copying it from to the KRC file system.
        /// </summary>
        /// <param name="skip">If set to <c>true</c> the Krl analysis of the file is skiped.</param>
        public void SkipKrlAnalysis(bool skip)
        {
            this.skipKrlAnalyses = skip;
        }

        /// <summary>
        /// Release all resources used by this KRCFileStream
        /// </summary>
        /// <param name="disposing">Indicates whether the Dispose method is called.</param>
        protected override void Dispose(bool disposing)
        {
            // The KRC path below relies on innerStream still being set at this point, because
            // Flush calls ErrorIfClosed.
            base.Dispose(disposing);
            // release managed resources
            if (this.fileContent != null & disposing)
            {
                this.fileContent.Close(false);
            }
            this.fileContent = null;
            if (this.innerStream != null & disposing)
            {
                // Pending module changes are copied to the controller before the buffer is closed;
                // a finalizer call (disposing false) never writes back.
                if (this.isKrc && this.mustWrite)
                {
                    // Flush closes the module handle and, while fileContent is set, opens a new
                    // one. That handle is not closed here, because fileContent is cleared before
                    // this point.
                    this.Flush();
                }
                this.innerStream.Close();
            }
            this.innerStream = null;
            this.fullPath = string.Empty;
            this.isKrc = false;
            this.mustWrite = false;

            // Called with true from Close, so after an explicit close the finalizer does not run a
            // second time.
            if (disposing)
            {
                GC.SuppressFinalize(this);
            }
        }

        private void ErrorIfClosed()
        {
            if (this.innerStream == null)
            {
                throw new ObjectDisposedException(null, "ObjectDisposed_FileClosed");
            }
        }

        /// <summary>
        /// Loads or creates the in-memory copy of a module and checks that the mode and access fit
        /// together the same way FileStream would.
        /// </summary>
        private void InitMemoryStream(FileMode mode, FileAccess access, bool alreadyExist)
        {
            byte[] bufMem;
            this.noReadAccess = access != FileAccess.Read;
            this.noWriteAccess = access != FileAccess.Write;
            if (!this.noReadAccess)
            {
                // With Read access, any mode that creates or truncates the file is refused.
                if (mode == FileMode.Truncate 
                || mode == FileMode.CreateNew 
                || mode == FileMode.Create 
                || mode == FileMode.Append)
                {
                    throw new ArgumentException(string.Format("Argument_InvalidFileMode&AccessCombo {0}, {1}", mode, access));
                }
            }
            if (this.noWriteAccess)
            {
                // With Write-only access, Truncate and Append are refused here as well.
                if (mode == FileMode.Truncate 
                || mode == FileMode.Append)
                {
                    throw new ArgumentException(string.Format("Argument_InvalidFileMode&AccessCombo {0}, {1}", mode, access));
                }
            }

            OpenModes openMode = OpenModes.Raw;
            // The OpenModes bits follow the inverted flags: ReadWrite requests both Read and
            // Write, Read requests only Read, and Write requests only Write.
            if (this.noWriteAccess)
            {
                openMode |= OpenModes.Read;
            }
            if (this.noReadAccess)
            {
                openMode |= OpenModes.Write;
            }
            if (alreadyExist)
            {
                // file exist on krc
                if (this.noReadAccess) // write or readwrite on already existing file
                {
                    switch (mode)
                    {
                        case FileMode.CreateNew:
                        {
                            throw new IOException("File Already Exist");
                        }
                        case FileMode.Create:
                        case FileMode.Truncate:
                        {
                            // Create and Truncate throw away the current contents, so mustWrite is
                            // set so that even an empty file gets written back.
                            fileContent = new KRCFileContent(fullPath, openMode);
                            innerStream = new MemoryStream();
                            this.mustWrite = true;
                            break;
                        }
                        case FileMode.OpenOrCreate:
                        case FileMode.Open:
                        case FileMode.Append:
                        {
                            this.fileContent = new KRCFileContent(this.fullPath, openMode);
                            // The existing contents are copied into a MemoryStream that can grow,
                            // so writes may extend them. mustWrite stays false until a write
                            // actually happens.
                            bufMem = KRCSyncFileCommands.CopyFile2Mem(this.fullPath, CopyFlags.None);
                            innerStream = new MemoryStream(bufMem.Length);
                            innerStream.Write(bufMem,0,bufMem.Length);
                            this.mustWrite = false;
                            break;
                        }
                    }

                }
                else
                {
                    // read access   
                    if (noWriteAccess)
                    {
                        // A Read-only stream opens the module ReadOnly, and any other access here
                        // opens it FullEdit.
                        this.fileContent = new KRCFileContent(this.fullPath, openMode, EditModes.ReadOnly);
                    }
                    else
                    {
                        this.fileContent = new KRCFileContent(this.fullPath, openMode, EditModes.FullEdit);
                    }
                    // read file
                    bufMem = KRCSyncFileCommands.CopyFile2Mem(this.fullPath, CopyFlags.None);
                    // Read-only streams wrap the bytes in a buffer that cannot be written, so
                    // writes fail.
                    innerStream = new MemoryStream(bufMem, false);
                }
            }
            else // file not exist on krc
            {
                switch (mode)
                {
                    case FileMode.Open:
                    case FileMode.Truncate:
                    {
                        throw new FileNotFoundException("File Not Found", this.fullPath);
                    }
                    case FileMode.CreateNew:
                    case FileMode.Create:
                    case FileMode.OpenOrCreate:
                    case FileMode.Append:
                    {
                        // Every create-like mode starts from an empty buffer marked dirty, so a
                        // new module is created on the controller even if nothing is written to
                        // it.
                        this.fileContent = KRCFile.CreateContent(this.fullPath);
                        innerStream = new MemoryStream();
                        this.mustWrite = true;
                        break;
                    }
                }
            }
            // Cursor in das Ende der Datei stellen, alle Neu angelegten Dateien aber wieder auf den Anfang
            if (mode == FileMode.Append || mode == FileMode.Create)
            {
                innerStream.Seek(0, SeekOrigin.End);
                mustWrite = true;
            }
            else
            {
                innerStream.Seek(0, SeekOrigin.Begin);
            }
        }

}   
}
