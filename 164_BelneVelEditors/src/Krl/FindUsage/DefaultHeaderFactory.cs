/*
 * Makes a header that is a vertically centred TextBlock showing the result's Title; the result is
 * dereferenced, so it must not be null.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Editors.Krl.FindUsage
{
    internal class DefaultHeaderFactory : IHeaderFactory

    {
        public object CreateHeader(IFindUsagesResult result)
        {
            return new TextBlock { Text = result.Title, VerticalAlignment = VerticalAlignment.Center };
        }
    }
}
