using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using JetBrains.Annotations;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Common.LockHandling;
using BelneVel.CoreUtil.IO;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    /// ViewModel of the ImageParameter
    /// </summary>
    /// <seealso cref="PropertyViewModel" />
    public sealed class ImageParameterViewModel : PropertyViewModel, IDisposable
    {
        // fields
        private readonly IKinematicMachine _machine;
        private bool _disposed;
        private string _imageName;
        private string _savedImageName;
        private Stream _imageStream;
        private bool _shouldBeAdded;
        private bool _shouldBeDeleted;
        private bool _isDeleted;

        // constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageParameterViewModel"/> class.
        /// </summary>
        /// <param name="machine">The machine.</param>
        /// <param name="imageName">Name of the image.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="resolveResource">The resolve resource.</param>
        /// <param name="canParameterEditCondition">The can parameter edit condition.</param>
        public ImageParameterViewModel(
            IKinematicMachine machine, string imageName,
            [JetBrains.Annotations.NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource,
            LockCondition canParameterEditCondition)
            : base(machine, serviceProvider, resolveResource, canParameterEditCondition)
        {
            // The machine is kept so that Save can add or remove the image on it later.
            _machine = machine;
            _imageName = imageName;
            _savedImageName = imageName;
            // The stored image is copied into a private MemoryStream, so the source stream can be
            // closed here. If GetImage returns null, no stream is kept and Image stays null.
            using (Stream stream = machine.GetImage(imageName))
            {
                if (stream != null)
                {
                    _imageStream = new MemoryStream();
                    StreamCopy.CopyStream(stream, _imageStream);
                }
            }
            // Nothing is pending right after loading, so IsDirty starts out false.
            _shouldBeAdded = false;
            _shouldBeDeleted = false;
            _isDeleted = false;
        }

        // dtor
        /// <summary>
        ///     Finalizes an instance of the <see cref="ImageParameterViewModel" /> class.
        /// </summary>
        ~ImageParameterViewModel()
        {
            // The finalizer passes false, so it only marks the instance disposed. The MemoryStream
            // is released only through Dispose().
            Dispose(false);
        }

        // public properties
        /// <summary>
        ///     Determines whether the value is dirty.
        /// </summary>
        public override bool IsDirty
        {
            // Dirty means an add or a delete is waiting for Save.
            get { return (_shouldBeAdded || _shouldBeDeleted); }
        }

        /// <summary>Determines whether the stream or the stream of the image are deleted.</summary>
        /// <value><c>true</c> if this instance is deleted; otherwise, <c>false</c>.</value>
        public bool IsDeleted
        {
            // Covers both a deletion already saved and one still waiting for Save.
            get { return (_isDeleted || _shouldBeDeleted); }
        }

        /// <summary>Gets the image as an <see cref="ImageSource"/></summary>
        /// <value>The image source.</value>
        public ImageSource Image
        {
            get
            {
                // A pending or saved deletion hides the image even while the stream still exists.
                if (_shouldBeDeleted || _isDeleted)
                {
                    return null;
                }
                if (_imageStream == null)
                {
                    return null;
                }
                // A new BitmapImage is built on every read from the same shared stream.
                return GetImageSourceFromStream(_imageStream);
            }
        }

        // public methods
        /// <summary>
        ///     Closes the underlying stream.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>By calling this method the image will be deleted from the model when the change is saved.</summary>
        public void Remove()
        {
            // A pending import is dropped so that Save performs only the deletion.
            if (_shouldBeAdded)
            {
                _shouldBeAdded = false;
            }
            // The deletion uses the name stored on the machine, not a name that SetNewImage set
            // but Save has not added yet.
            _shouldBeDeleted = true;
            RaiseIsDirtyChanged();
        }

        /// <summary>Sets the new image to import</summary>
        /// <param name="imagePath">The image path.</param>
        public void SetNewImage(string imagePath)
        {
            // Read access with FileShare.Read lets other readers keep the file open. The file is
            // closed as soon as the copy is done.
            using (FileStream stream = File.Open(imagePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Only the file name becomes the image name, e.g. "C:\pics\arm.png" gives
                // "arm.png".
                SetNewImage(Path.GetFileName(imagePath), stream);
            }
        }

        /// <summary>Sets the new image to import</summary>
        /// <param name="newStream">The image as a stream.</param>
        public void SetNewImage(string name,  Stream newStream)
        {
            // The content is copied, so the caller keeps ownership of newStream.
            _imageName = name;
            _imageStream = new MemoryStream();
            StreamCopy.CopyStream(newStream, _imageStream);
            _shouldBeAdded = true;
            RaiseIsDirtyChanged();
        }

        /// <summary>Saves this instance.</summary>
        public override void Save()
        {
            // A pending deletion wins over a pending add, and Save returns without adding.
            if (_shouldBeDeleted)
            {
                _machine.RemoveImage(_savedImageName);
                if (_imageStream != null)
                {
                    _imageStream.Dispose();
                }
                _shouldBeDeleted = false;
                // Once the deletion is saved, the instance stays deleted and Image returns null
                // from then on.
                _isDeleted = true;
                return;
            }
            if (_shouldBeAdded)
            {
                // The image is added under the name and stream set by SetNewImage.
                _machine.AddImage(_imageName, _imageStream);
                _savedImageName = _imageName;
                _shouldBeAdded = false;
            }
        }

        /// <summary>Returns a <see cref="string" /> that represents this instance.</summary>
        /// <returns>
        ///     A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return _imageName;
        }

        // private methods
        /// <summary>Gets the image source from a stream</summary>
        /// <param name="stream">The stream.</param>
        /// <returns>The <see cref="ImageSource" />.</returns>
        private static ImageSource GetImageSourceFromStream(Stream stream)
        {
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            // ensure stream starts at the beginnig <=> Position == 0
            stream.Position = 0;
            bi.StreamSource = stream;
            bi.EndInit();
            return bi;
        }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            // If disposing equals true, dispose all managed 
            // and unmanaged resources.
            if (disposing)
            {
                // Dispose managed resources.
                if (_imageStream != null)
                {
                    _imageStream.Dispose();
                    _imageStream = null;
                }
            }
            _disposed = true;
        }

        /// <summary>
        ///     Gets the value.
        /// </summary>
        /// <returns></returns>
        public override object GetValue()
        {
            // Returns null when the image is deleted or none exists.
            return Image;
        }
    }
}
