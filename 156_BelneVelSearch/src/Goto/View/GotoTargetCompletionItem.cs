namespace BelneVel.Search.Goto.View
{
    using System;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using JetBrains.Annotations;

    using BelneVel.AtomsServices.Interfaces.GoTo;
    using BelneVel.Controls.CodeCompletion;
    using BelneVel.CoreUtil;

    /// <summary>
    /// Code completion item for goto targets.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{target} ({provider})")]
    public class GotoTargetCompletionItem : ICompletionItem, IDisposable
    {
        #region Fields

        /// <summary>
        /// Image for code completion item.
        /// </summary>
        private ImageSource image;

        /// <summary>
        /// IsDispose property field.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Image was load from target.
        /// </summary>
        private bool loadedImage;

        /// <summary>
        /// Provider witch provide this target.
        /// </summary>
        private IGotoProvider provider;

        /// <summary>
        /// Target for code completion item.
        /// </summary>
        private IGotoTarget target;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GotoTargetCompletionItem"/> class.
        /// </summary>
        /// <param name="provider">
        /// The provider.
        /// </param>
        /// <param name="target">
        /// The target.
        /// </param>
        public GotoTargetCompletionItem([NotNull] IGotoProvider provider, [NotNull] IGotoTarget target)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            this.provider = provider;
            this.target = target;
            this.loadedImage = false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the code completion item image.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                if (!this.loadedImage)
                {
                    // The icon is resolved once and cached; loadedImage also caches a null result
                    // so unsupported icon types are not checked again.
                    this.image = this.target.Icon as ImageSource;
                    
                    if (this.image == null)
                    {
                        if (this.target.Icon is System.Drawing.Icon icon)
                        {
                            // A System.Drawing.Icon is resized to 16 by 16 before conversion so
                            // the list shows icons at one size.
                            System.Drawing.Icon convertedIcon = new System.Drawing.Icon(icon, Convert.ToInt32(16), Convert.ToInt32(16));
                            this.image = Imaging.CreateBitmapSourceFromHIcon(convertedIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        }
                        else
                        {
                            // Any Icon value that is neither an ImageSource, an Icon nor a Bitmap
                            // leaves the item without an image.
                            if (this.target.Icon is System.Drawing.Bitmap bitmap)
                            {
                                this.image = bitmap.ToBitmapSource();
                            }
                        }
                    }
                    this.loadedImage = true;
                }

                return this.image;
            }
        }

        /// <summary>
        /// Gets the text to find and insert to code completion list.
        /// </summary>
        public string Text
        {
            get
            {
                return this.target.FilterText;
            }
        }

        /// <summary>
        /// Gets the content to show in code completion list.
        /// </summary>
        public object Content
        {
            get
            {
                // A new content control is created on every read, so callers should not rely on
                // getting the same instance back.
                return new CompletionItemContent(this.target.Title, this.target.SubTitle);
            }
        }

        /// <summary>
        /// Gets the description text.
        /// </summary>
        public object Description
        {
            get
            {
                return this.target.Description;
            }
        }

        /// <summary>
        /// Gets the items priory.
        /// </summary>
        public double Priority
        {
            get
            {
                return this.target.Priority;
            }
        }

        #endregion

        #region  Methods and Operators

        /// <summary>
        /// Releases all resources used by the <see cref="GotoTargetCompletionItem"/> object.
        /// </summary>
        /// <remarks>
        /// Calls the protected virtual <see>
        ///         <cref>Dispose(true)</cref>
        ///     </see>
        ///     method and
        ///     <see cref="System.GC.SuppressFinalize"/>
        ///     to
        ///     request that the finalizer not execute.  Unmanaged types owned by this component <b>DO NOT</b>
        ///     override the finalizer, since this call cleans up all resources.
        /// </remarks>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the provider for this goto target.
        /// </summary>
        public IGotoProvider Provider
        {
            get { return this.provider; }
        }

        /// <summary>
        /// Gets the target for this goto target item.
        /// </summary>
        public IGotoTarget Target
        {
            get { return this.target; }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources for the <see cref="GotoTargetCompletionItem"/>
        ///     object.
        /// </summary>
        /// <param name="disposing">
        /// <value>true</value> to release both managed and unmanaged resources;
        ///     <value>false</value> to releases only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }

            if (disposing)
            {
                // Release managed resources
                var disposableTarget = this.target as IDisposable;
                if (disposableTarget != null)
                {
                    // The item takes ownership of its target and disposes it; the provider is only
                    // dereferenced, since it is shared by other items.
                    disposableTarget.Dispose();
                }

                // After disposal Provider and Target return null and Image rebuilds from a null
                // target, so a disposed item must not be shown or jumped to.
                this.provider = null;
                this.target = null;
                this.image = null;
                this.loadedImage = false;
            }

            // Release unmanaged resources.  If disposing is false,
            // only the following code is executed.

            // Note that this is not thread safe.
            // Another thread could start disposing the object
            // after the managed resources are disposed,
            // but before the disposed flag is set to true.
            // If thread safety is necessary, it must be implemented by the client.
            this.isDisposed = true;
        }

        #endregion
    }
}
