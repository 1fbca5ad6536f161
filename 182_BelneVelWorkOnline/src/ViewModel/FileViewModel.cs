namespace BelneVel.WorkOnline.ViewModel
{
    using System.IO;
    using System.Windows.Media;
    
    using BelneVel.CoreUtil.Windows;
    using BelneVel.WorkOnline.Contracts;

    /// <summary>
    /// Describes the <see cref="ParentNodeViewModel"/> that represents a file.
    /// </summary>
    public abstract class FileViewModel : ParentNodeViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent node of this node.</param>
        /// <param name="treeManager">The tree manager to use for retrieving information about this instance.</param>
        /// <param name="dispatcher">Dispatcher to dispatch changes to correct thread.</param>
        protected FileViewModel(ParentNodeViewModel parent, ITreeManager treeManager, IDispatcher dispatcher)
            : base(parent, treeManager, dispatcher, true)
        {
        }

        /// <summary>
        /// Gets the icon of the node based on the path and when that fails based on the file extension.
        /// If that also fails the default icon is returned.
        /// </summary>
        public override ImageSource Icon
        {
            get
            {
                // Without an icon manager the base icon is used.
                if (this.IconManager == null)
                {
                    return base.Icon;
                }

                var path = this.GetFilePath();
                if (path == null)
                {
                    return base.Icon;
                }

                // A match on the full path takes priority over the extension.
                var imageSource = this.IconManager.GetImageForPattern(path);
                if (imageSource != null)
                {
                    return imageSource;
                }

                // The extension comes from the display name, not from the path used above.
                var extension = Path.GetExtension(this.DisplayName);
                if (string.IsNullOrEmpty(extension))
                {
                    // Names without an extension get the dedicated no-extension icon instead of
                    // the default one.
                    return NoExtension;
                }

                imageSource = this.IconManager.GetImageForExtension(extension);
                if (imageSource != null)
                {
                    return imageSource;
                }

                return base.Icon;
            }
        }

        /// <summary>
        /// Gets the path of the file this node represents. Path is use it to determine the icon of the node.
        /// </summary>
        /// <returns>Path that represents the file of the node view model.</returns>
        protected abstract string GetFilePath();
    }
}
