/*
 * Reads GSD device-description files with GsdReader and reports whether a file is readable, which
 * bitmap files it refers to and the single device it describes. CanOpen, GetReferencedFiles and
 * GetDevices each open the file read-only and parse it again, so they share no state and can be
 * called in any order. Referenced bitmaps are resolved against the folder of the GSD file itself,
 * while imported files go to the fixed GSD target folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport
{
    internal class GsdProvider : IDeviceDescriptionProvider
    {
        /// <summary>
        /// A parse exception is logged and turns into false, and a parsed model without a model
        /// name is also rejected. The file is opened outside the try, so a failure to open it
        /// reaches the caller.
        /// </summary>
        public bool CanOpen(string filePath)
        {
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                GsdReader reader = new GsdReader(fileStream);
                GsdModel gsdModel;
                try
                {
                    gsdModel = reader.ReadGsd();
                }
                catch (System.Exception exception)
                {
                    DebugLogger.WriteError(exception);
                    return false;
                }

                return !string.IsNullOrEmpty(gsdModel?.ModelName);
            }
        }

        /// <summary>
        /// Adds at most one entry per call, and none for a null or empty name.
        /// </summary>
        private static void AddBitmap(List<ReferencedFile> files, string name, string basePath)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            // A name that already has an extension is taken as it is, without checking that the
            // file exists.
            if (Path.GetExtension(name) != string.Empty)
            {
                files.Add(new ReferencedFile(name, false));
                return;
            }

            string dir = Path.GetDirectoryName(basePath);
# pragma warning disable CS8602 // dir should not be null because basePath is a path to an existing file
            // Tries ".BMP" and then ".DIB" next to the GSD file, and the first one found wins.
            foreach (var extension in BitMapExtensions)
            {
                string fileName = name + extension;
                if (File.Exists(Path.Combine(dir, fileName)))
                {
                    files.Add(new ReferencedFile(fileName, false));
                    return;
                }
            }
# pragma warning restore CS8602

            // If neither file exists, the name still gets the first extension; for example, "Logo"
            // becomes "Logo.BMP".
            files.Add(new ReferencedFile(name + BitMapExtensions[0], false));
        }

        public IEnumerable<ReferencedFile> GetReferencedFiles(string filePath)
        {
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                GsdReader reader = new GsdReader(fileStream);
                var gsdModel = reader.ReadGsd();

                List<ReferencedFile> files = new List<ReferencedFile>();

                // Checks the five bitmap fields in this order; names with no value add nothing, so
                // the result holds zero to five entries.
                AddBitmap(files, gsdModel.TcBitmapFile, filePath);
                AddBitmap(files, gsdModel.TcVendorBitmapFile, filePath);
                AddBitmap(files, gsdModel.BitmapDevice, filePath);
                AddBitmap(files, gsdModel.BitmapSF, filePath);
                AddBitmap(files, gsdModel.BitmapDiag, filePath);

                return files.ToArray();
            }
        }

        private static readonly string[] BitMapExtensions = { ".BMP", ".DIB" };

        /// <summary>
        /// Joins non-empty parts with single spaces; for example, "1", "" and "B" give "1 B".
        /// </summary>
        private static void Add(StringBuilder subDeviceTypeBuilder, string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }

            if (subDeviceTypeBuilder.Length > 0)
            {
                subDeviceTypeBuilder.Append(' ');
            }

            subDeviceTypeBuilder.Append(data);
        }

        public IList<Device> GetDevices(string filePath)
        {
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                GsdReader reader = new GsdReader(fileStream);
                var gsdModel = reader.ReadGsd();
                StringBuilder subDeviceTypeBuilder = new StringBuilder();
                Add(subDeviceTypeBuilder, gsdModel.Revision);
                Add(subDeviceTypeBuilder, gsdModel.SoftwareRelease);
                Add(subDeviceTypeBuilder, gsdModel.HardwareRelease);
                string subDeviceType = subDeviceTypeBuilder.ToString();
                // A GSD file always yields exactly one device, and the joined revision text fills
                // two of its arguments.
                return new[] { new Device(0, gsdModel.IdentNumber, subDeviceType, gsdModel.VendorName, gsdModel.ModelName, subDeviceType, null) };
            }
        }

        public string BasePath => DeviceDescriptionFileRedirection.GsdFilesPath;

        /// <summary>
        /// The target does not depend on the given path.
        /// </summary>
        public string GetTargetPath(string path)
        {
            return BasePath;
        }
    }
}
