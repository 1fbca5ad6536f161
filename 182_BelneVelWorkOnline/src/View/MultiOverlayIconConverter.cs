/*
 * Chooses the overlay icon for a tree node from up to two NodeState values, a source state and a
 * target state. Each state is reduced to one icon key by a fixed priority. Keys are looked up in a
 * shared static table of icons that the static constructor loads from pack resources. When the two
 * states differ and no prepared composite exists for the pair in either order, one is built by
 * painting the second icon over the first. That composite is stored back in the table for later
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.View
{
    public class MultiOverlayIconConverter : IMultiValueConverter
    {
        #region Constants

        private const string AddedKey = "Added";
        private const string ChangedKey = "Changed";
        private const string DeletedKey = "Deleted";
        private const string LockedKey = "Locked";
        private const string MovedChangedKey = "MovedChanged";
        private const string MovedKey = "Moved";
        private const string MovedUnknownKey = "MovedUnknown";
        private const string RenamedChangedKey = "RenamedChanged";
        private const string RenamedKey = "Renamed";
        private const string RenamedUnknownKey = "RenamedUnknown";
        private const string UnknownKey = "Unknown";

        /// <summary>
        /// Holds single-key icons and composites keyed as "left;right"; it grows at run time as new
        /// pairs are drawn.
        /// </summary>
        private static readonly Dictionary<string, BitmapSource> Images;

        #endregion Constants

        #region Constructors

        /// <summary>
        /// Loads 11 single icons and 9 prepared composites; the composites use CombinedKey so that
        /// GetImage's lookups find them.
        /// </summary>
        static MultiOverlayIconConverter()
        {
            Images = new Dictionary<string, BitmapSource>(15);
            Images.Add(AddedKey,
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayAdded.ico")));
            Images.Add(LockedKey,
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayLocked.ico")));
            Images.Add(ChangedKey,
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayChanged.ico")));
            Images.Add(UnknownKey,
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayUnknown.ico")));
            Images.Add(RenamedKey,
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayRenamed.ico")));
            Images.Add(RenamedChangedKey,
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayRenamedChanged.ico")));
            Images.Add(RenamedUnknownKey,
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayRenamedUnknown.ico")));
            Images.Add(MovedKey,
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayMoved.ico")));
            Images.Add(MovedChangedKey,
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayMovedChanged.ico")));
            Images.Add(MovedUnknownKey,
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayMovedUnknown.ico")));
            Images.Add(DeletedKey,
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayDeleted.ico")));

            Images.Add(CombinedKey(LockedKey, ChangedKey),
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayLockedChanged.ico")));
            Images.Add(CombinedKey(LockedKey, DeletedKey),
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayLockedDeleted.ico")));
            Images.Add(CombinedKey(LockedKey, MovedKey),
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayLockedMoved.ico")));
            Images.Add(CombinedKey(ChangedKey, MovedKey),
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayChangedMoved.ico")));
            Images.Add(CombinedKey(LockedKey, RenamedKey),
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayLockedRenamed.ico")));
            Images.Add(CombinedKey(ChangedKey, RenamedKey),
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayChangedRenamed.ico")));
            Images.Add(CombinedKey(DeletedKey, ChangedKey),
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayDeletedChanged.ico")));
            Images.Add(CombinedKey(RenamedChangedKey, ChangedKey),
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayRenamedChangedChanged.ico")));
            Images.Add(CombinedKey(RenamedChangedKey, LockedKey),
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayRenamedChangedLocked.ico")));
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// One state yields its own icon, and equal states yield one icon. Differing states yield a
        /// composite: source Changed with target Locked maps to keys Changed and Locked, and the
        /// pair finds the prepared Locked;Changed icon.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            NodeState? stateSource = null;
            NodeState? stateTarget = null;

            if (values != null && values.Length >= 1)
            {
                // A null entry casts to a state without a value, so it counts as absent.
                stateSource = (NodeState?)values[0];
            }
            if (values != null && values.Length >= 2)
            {
                stateTarget = (NodeState?)values[1];

            }
            if (!stateSource.HasValue && !stateTarget.HasValue)
                return null;
            if (stateSource.HasValue && !stateTarget.HasValue)
                return GetImage(GetImageKey(stateSource.Value));
            if (!stateSource.HasValue)
                return GetImage(GetImageKey(stateTarget.Value));
            // Equal states map to the same key, so no composite is needed.
            if (stateSource.Value == stateTarget.Value)
                return GetImage(GetImageKey(stateSource.Value));
            // States that differ but map to the same key, such as two states both resolving to
            // Changed, ask for "Changed;Changed", which is then drawn as that icon over itself.
            return GetImage(GetImageKey(stateSource.Value), GetImageKey(stateTarget.Value));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static BitmapSource GetImage(string key)
        {
            BitmapSource image;
            Images.TryGetValue(key, out image);
            return image;
        }

        /// <summary>
        /// Tries both orders before drawing: Added with Deleted misses "Added;Deleted" and
        /// "Deleted;Added", so Added becomes the base and Deleted is painted over it.
        /// </summary>
        private static ImageSource GetImage(string key1, string key2)
        {
            BitmapSource image;

            if (Images.TryGetValue(CombinedKey(key1, key2), out image))
            {
                return image;
            }

            if (Images.TryGetValue(CombinedKey(key2, key1), out image))
            {
                return image;
            }

            var newImage = CreateImage(GetImage(key1), GetImage(key2));
            // Stored only under key1;key2; a later call with the order swapped still finds it
            // through the reverse lookup.
            Images[CombinedKey(key1, key2)] = newImage;
            return newImage;
        }

        /// <summary>
        /// Overlays overlayBitmap onto baseBitmap. Any nonzero pixel of overlayBitmap wins, and
        /// baseBitmap shows through only where overlayBitmap is zero, that is, fully transparent
        /// black. Both bitmaps are assumed to be 32-bit and the same size, since they share
        /// baseBitmap's stride and dimensions.
        /// </summary>
        private static BitmapSource CreateImage(BitmapSource baseBitmap, BitmapSource overlayBitmap)
        {
            var blendedBitmap = new WriteableBitmap(baseBitmap);

            var width = baseBitmap.PixelWidth;
            var height = baseBitmap.PixelHeight;
            var stride = blendedBitmap.BackBufferStride;

            var basePixels = new int[width*height];
            var overlayPixels = new int[basePixels.Length];

            baseBitmap.CopyPixels(basePixels, stride, 0);
            overlayBitmap.CopyPixels(overlayPixels, stride, 0);

            var rect = new Int32Rect(0, 0, width, height);
            var blendedPixels = new int[basePixels.Length];
            for (var i = 0; i < basePixels.Length; i++)
            {
                if (overlayPixels[i] != 0)
                {
                    blendedPixels[i] = overlayPixels[i];
                }
                else
                {
                    blendedPixels[i] = basePixels[i];
                }
            }
            // The rectangle spans the full width, so the stride passed here works out to stride
            // itself.
            blendedBitmap.WritePixels(rect, blendedPixels, stride*rect.Width/width, 0);

            return blendedBitmap;
        }

        /// <summary>
        /// ("Locked", "Changed") gives "Locked;Changed".
        /// </summary>
        private static string CombinedKey(string left, string right)
        {
            return left + ";" + right;
        }

        /// <summary>
        /// Flags are tested in a fixed priority: Changed, Unknown, Deleted, Renamed, Added, Moved.
        /// Changed plus Renamed gives RenamedChanged, while Deleted plus Renamed gives Deleted. A
        /// state matching none of these falls through to Locked.
        /// </summary>
        private static string GetImageKey(NodeState state)
        {
            if (state.Contains(NodeState.Changed))
            {
                if (state.Contains(NodeState.Renamed))
                {
                    return RenamedChangedKey;
                }
                if (state.Contains(NodeState.Moved))
                {
                    return MovedChangedKey;
                }
                return ChangedKey;
            }
            if (state.Contains(NodeState.Unknown))
            {
                if (state.Contains(NodeState.Renamed))
                {
                    return RenamedUnknownKey;
                }
                if (state.Contains(NodeState.Moved))
                {
                    return MovedUnknownKey;
                }
                return UnknownKey;
            }
            if (state.Contains(NodeState.Deleted))
            {
                return DeletedKey;
            }
            if (state.Contains(NodeState.Renamed))
            {
                return RenamedKey;
            }
            if (state.Contains(NodeState.Added))
            {
                return AddedKey;
            }
            if (state.Contains(NodeState.Moved))
            {
                return MovedKey;
            }
            return LockedKey;
        }

        #endregion Methods
    }

}
