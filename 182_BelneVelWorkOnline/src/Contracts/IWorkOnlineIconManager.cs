/*
 * Maps file extensions and path patterns to WPF images. GDI icons can also be registered per
 * extension, and images are looked up by extension or by path.
 */
using System.Drawing;
using JetBrains.Annotations;
using System.Windows.Media;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IWorkOnlineIconManager
    {
        ImageSource GetImageForExtension(string extension);
        ImageSource GetImageForPattern([NotNull] string path);
        void RegisterIconForExtension([NotNull] string extension, [NotNull] System.Drawing.Icon icon);
        void RegisterImageForExtension([NotNull] string extension, [NotNull] ImageSource image);
        void RegisterImageForPattern([NotNull] string pattern, [NotNull] ImageSource image);
    }
}
