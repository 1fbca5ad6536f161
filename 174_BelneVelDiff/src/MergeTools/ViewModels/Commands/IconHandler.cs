using System;
using System.Drawing;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands
{
    /// <summary>
    /// Reads the icon associated with a file; a file that has none gives an ApplicationException.
    /// </summary>
    public static class IconHandler
    {
        public static Icon IconFromFile(string filePath, IconSize size)
        {
            Icon icon;
            try
            {
                icon = Icon.ExtractAssociatedIcon(filePath);
            }
            catch (Exception e) when (!(e is ApplicationException))
            {
                throw new ApplicationException(e.Message, e);
            }

            if (icon == null)
            {
                throw new ApplicationException(filePath);
            }

            return size == IconSize.Small ? new Icon(icon, 16, 16) : icon;
        }
    }
}
