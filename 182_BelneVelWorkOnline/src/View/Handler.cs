/*
 * Provides keyboard handling and WPF value converters for the repository tree. The keyboard
 * handler maps Ctrl+V on one node to paste, and Delete on a selection to a delete that goes to the
 * bin unless Shift is held. The three converters choose images for directories, for files and for
 * node-state overlays. Most images are loaded once into static fields from pack URIs. If a static
 * constructor fails, the exception is only traced and the affected fields stay null, so the
 * converters may then return null images. The converters are one-way: ConvertBack either returns
 * its input or throws NotSupportedException.
 */
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.ViewModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Resource = global::BelneVel.WorkOnline.Properties.Resources;

namespace BelneVel.WorkOnline.View
{
    public class FileKeyboardHandler : IKeyboardHandler
    {
        public IWorkOnlineFactory Factory { get; private set; }

        public FileKeyboardHandler(IWorkOnlineFactory factory)
        {
            Factory = factory;
        }

        public bool OnKeyDown(NodeViewModel node, KeyEventArgs args)
        {
            // Either Ctrl key qualifies. Any key without Ctrl, or Ctrl with a key other than V,
            // falls through to return false.
            if(args.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || args.KeyboardDevice.IsKeyDown(Key.RightCtrl))
            {
                // Paste runs only when the node allows it. If CanPaste is false, the method
                // returns false even though Ctrl+V was pressed.
                if(args.Key == Key.V && node.CanPaste())
                {
                    node.Paste();
                    return true;
                }
            }

            return false;
        }

        public bool OnKeyDown(IList<NodeViewModel> selectedNodes, KeyEventArgs args)
        {
            if(args.Key != Key.Delete)
            {
                return false;
            }

            // One node that cannot be deleted vetoes the whole selection. An empty list passes
            // this check, because All is true for no elements.
            if(!selectedNodes.All(n => n.CanDelete()))
            {
                return false;
            }

            // With Shift held, deleteToBin is false. Otherwise the selection is deleted to the
            // bin.
            bool deleteToBin = !RepositoryTreeUtil.IsShiftKeyDown(args.KeyboardDevice);
            // A fresh message box is requested from the factory on each delete.
            RepositoryTreeUtil.DeleteSelection(selectedNodes, deleteToBin, Factory.CreateMessageBox());

            return true;
        }
    }

    [ValueConversion(typeof(ExistingDirectoryViewModel), typeof(Icon))]
    public class DirectoryIconConvertor : IValueConverter, IMultiValueConverter
    {
        /// <summary>
        /// Loads all five directory images once. A failure is traced and swallowed, leaving the
        /// later fields null.
        /// </summary>
        static DirectoryIconConvertor()
        {
            try
            {
                DirectoryOpen = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/TreeFolderOpen.ico"));
                DirectoryClosed = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/TreeFolder.ico"));
                DirectoryInAccessible = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/TreeFolderInAccessible.ico"));
                KrcMirrorDirectory = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/KRCDriveIcon.ico"));
                ConfigMirrorDirectory = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/ConfigDriveIcon.ico"));
            }
            catch(Exception x)
            {
                System.Diagnostics.Trace.WriteLine(x.ToString());
            }
        }

        /// <summary>
        /// A bool true maps to the open folder image and false to the closed one. Any non-bool
        /// value, including null, throws InvalidCastException.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(!(value is bool))
            {
                throw new InvalidCastException("value");
            }
            return ((bool)value) ? DirectoryOpen : DirectoryClosed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// Priority is inaccessible first, then mirror type, then the open/closed bool in
        /// values[0]. Example: [true, false, Mirror.Krc] gives DirectoryInAccessible, while [true,
        /// true, Mirror.Krc] gives KrcMirrorDirectory. An empty array fails when values[0] is read.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(values.Length > 1 && values[1] is bool && !(bool)values[1])
            {
                    return DirectoryInAccessible;
            }
            else if(values.Length > 2 && values[2] is Mirror)
            {
                // Mirror values other than Krc and Config leave the switch and fall back to the
                // open/closed image.
                switch((Mirror)values[2])
                {
                    case Mirror.Krc:
                        return KrcMirrorDirectory;
                    case Mirror.Config:
                        return ConfigMirrorDirectory;
                }
            }

            // values[0] goes through the single-value Convert, so it must be a bool or that method
            // throws.
            return Convert(values[0], targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static readonly BitmapImage DirectoryOpen;
        private static readonly BitmapImage DirectoryClosed;
        private static readonly BitmapImage DirectoryInAccessible;
        private static readonly BitmapImage KrcMirrorDirectory;
        private static readonly BitmapImage ConfigMirrorDirectory;
    }

    [ValueConversion(typeof(ExistingFileViewModel), typeof(Icon))]
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    public class FileIconConvertor : IValueConverter, IMultiValueConverter
    {
        /// <summary>
        /// This image is static and shared, while the folder image on the next line is created per
        /// converter instance.
        /// </summary>
        private static readonly BitmapImage NoExtension = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/NoIcon.ico"));
        private readonly BitmapImage directory = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/TreeFolder.ico"));

        /// <summary>
        /// Bindings are matched by type, not position. The first bool decides whether the item is a
        /// folder (no bool means false), and the first string is taken as the file name.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var isDirectory = values.OfType<bool>().FirstOrDefault();
            if(isDirectory)
            {
                return directory; // Return the icon for folders
            }

            // If no string is present, fileName is null and the single-value Convert throws
            // ArgumentNullException.
            var fileName = values.OfType<string>().FirstOrDefault();
            return Convert(fileName, targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(!(value is string fileName))
            {
                throw new ArgumentNullException("parameter");
            }

            // Path.GetExtension keeps the leading dot, e.g. "Main.src" gives ".src". For
            // "a.tar.gz" only ".gz" is used.
            string extension = Path.GetExtension(fileName);
            if(string.IsNullOrEmpty(extension))
            {
                return NoExtension;
            }

            const IconSize SmallSize = IconSize.Small;

            // A built-in resource icon takes precedence over the system icon for the extension.
            Icon icon = GetKnownIcon(extension);
            if(icon != null)
            {
                return icon.ToBitmapSource();
            }

            // Without a resource icon, the small icon registered for the extension is fetched
            // through IconHandler.
            return IconHandler.IconFromExtension(extension, SmallSize).ToBitmapSource();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Conversion of the icon is not supported!");
        }

        /// <summary>
        /// Tries to retrieve an icon from the <see cref="Resource"/> class, using the extension name as the icon ID.
        /// </summary>
        private static Icon GetKnownIcon(string extension)
        {
            // A leading dot is removed before the name is built. Example: ".SRC" becomes "SRC".
            if(extension.StartsWith("."))
            {
                // Strip the first dot
                extension = extension.Substring(1);
            }

            // Continuing the example, "SRC" becomes "DefaultIconSrc" after the loop below.
            var iconId = new StringBuilder("DefaultIcon");
            for(int i = 0; i < extension.Length; i++)
            {
                if(i == 0)
                {
                    // Make the first letter be in upper case to help comply a pattern: DefaultIcon*Extension* e.g. DefaultIconSrc
                    iconId.Append(char.ToUpper(extension[i]));
                }
                else
                {
                    // Make every succeeding letter be in lower case
                    iconId.Append(char.ToLower(extension[i]));
                }
            }

            // ResourceManager.GetObject returns null for an unknown name, and the as-cast also
            // gives null for a non-Icon resource, so the caller falls back to the system icon.
            return Resource.ResourceManager.GetObject(iconId.ToString()) as Icon;
        }
    }

    [ValueConversion(typeof(NodeState), typeof(ImageSource))]
    public class OverlayIconConverter : IValueConverter
    {
        private static readonly BitmapImage Added;
        private static readonly BitmapImage Locked;
        private static readonly BitmapImage Changed;
        private static readonly BitmapImage Unknown;
        private static readonly BitmapImage Renamed;
        private static readonly BitmapImage RenamedChanged;
        private static readonly BitmapImage RenamedUnknown;
        private static readonly BitmapImage Moved;
        private static readonly BitmapImage MovedChanged;
        private static readonly BitmapImage MovedUnknown;
        private static readonly BitmapImage Deleted;

        /// <summary>
        /// Loads the eleven overlay images once. A failure is traced, and the fields not yet
        /// assigned stay null.
        /// </summary>
        static OverlayIconConverter()
        {
            try
            {
                Added = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayAdded.ico"));
                Locked = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayLocked.ico"));
                Changed = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayChanged.ico"));
                Unknown = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayUnknown.ico"));
                Renamed = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayRenamed.ico"));
                RenamedChanged = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayRenamedChanged.ico"));
                RenamedUnknown = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayRenamedUnknown.ico"));
                Moved = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayMoved.ico"));
                MovedChanged = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayMovedChanged.ico"));
                MovedUnknown = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayMovedUnknown.ico"));
                Deleted = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayDeleted.ico"));
            }
            catch(Exception x)
            {
                System.Diagnostics.Trace.WriteLine(x.ToString());
            }
        }

        /// <summary>
        /// Null returns no overlay. Any value that is not a NodeState is treated as None and ends
        /// at the Locked image.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(value == null)
            {
                return null;
            }

            // The checks below run in fixed priority: Changed, Unknown, Deleted, Renamed, Added,
            // Moved, and finally Locked.
            var nodes = value is NodeState ? (NodeState)value : NodeState.None;

            // Changed combined with Renamed or Moved gets a combined image. When both Renamed and
            // Moved are set, Renamed wins, e.g. Changed|Renamed|Moved gives RenamedChanged.
            if(nodes.Contains(NodeState.Changed))
            {
                if(nodes.Contains(NodeState.Renamed))
                {
                    return RenamedChanged;
                }
                else if(nodes.Contains(NodeState.Moved))
                {
                    return MovedChanged;
                }
                else
                {
                    return Changed;
                }
            }

            if(nodes.Contains(NodeState.Unknown))
            {
                if(nodes.Contains(NodeState.Renamed))
                {
                    return RenamedUnknown;
                }
                else if(nodes.Contains(NodeState.Moved))
                {
                    return MovedUnknown;
                }
                else
                {
                    return Unknown;
                }
            }

            // Deleted is only reached when neither Changed nor Unknown is set. Deleted|Renamed,
            // for example, shows Deleted.
            if(nodes.Contains(NodeState.Deleted))
            {
                return Deleted;
            }

            if(nodes.Contains(NodeState.Renamed))
            {
                return Renamed;
            }

            if(nodes.Contains(NodeState.Added))
            {
                return Added;
            }

            if(nodes.Contains(NodeState.Moved))
            {
                return Moved;
            }

            // Locked is the fallback when none of the tested flags is present, including
            // NodeState.None.
            return Locked;
        }

        /// <summary>
        /// Returns the input unchanged rather than converting it back to a NodeState.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
