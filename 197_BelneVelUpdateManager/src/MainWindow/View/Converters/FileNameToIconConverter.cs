/*
 * Maps a file name to the Icon cached for its extension in the ShellIcons.Icons dictionary. On a
 * cache miss, it asks ShellIcons.AddRange to add that extension and then looks it up again. Blank
 * names, extensions that still aren't found, and registration that throws all yield null.
 * ConvertBack returns Binding.DoNothing, so the source is never updated.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using BelneVel.CoreUtil;

namespace BelneVel.UpdateManager.MainWindow.View.Converters
{
    [ValueConversion(typeof(string), typeof(Icon))]
    public class FileNameToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var fileName = value as string;
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return null;
            }

            // GetExtension keeps the leading dot, so "report.pdf" is looked up as ".pdf".
            var extension = System.IO.Path.GetExtension(fileName);

            Icon iconForFile;
            if (ShellIcons.Icons.TryGetValue(extension, out iconForFile))
            {
                return iconForFile;
            }

            return RegisterIcon(extension);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        private static Icon RegisterIcon(string @extension)
        {
            // Any exception from registering the icon is swallowed. The binding then shows no icon
            // instead of failing.
            try
            {
                // Try to add the new icon
                ShellIcons.AddRange(new List<string> { @extension });

                Icon icon;
                if (ShellIcons.Icons.TryGetValue(extension, out icon))
                {
                    return icon;
                }
            }
            catch (Exception)
            {
                // Ignored
            }

            return null;
        }
    }
}
