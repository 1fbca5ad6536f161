/*
 * Holds the editable identity of one bundle: its name, whether it saves as a job or a package, and
 * the file it was opened from. It derives the name shown to the user from these. Changing Name
 * raises DisplayNameChanging before the change and DisplayNameChanged after it. Changing Extension
 * or OriginalFilePath raises only DisplayNameChanged. Setting a value equal to the current one
 * raises nothing.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.UpdateManager.BundleManagement.Model;

namespace BelneVel.UpdateManager.BundleManagement
{
    public class BundleSettings : IBundleSettings
    {
        private BundleExtension extension;

        private string name;
        private string originalFilePath;

        /// <summary>
        /// Starts as an unsaved package with an empty name and no file, so IsInitialState is true
        /// and HasFile is false.
        /// </summary>
        public BundleSettings() : this(string.Empty, BundleExtension.Package, string.Empty)
        {
        }

        private BundleSettings(string name, BundleExtension extension, string originalFilePath)
        {
            Name = name;
            Extension = extension;
            OriginalFilePath = originalFilePath;
        }

        public event EventHandler<NameEventArgs> DisplayNameChanged;
        public event EventHandler<NameEventArgs> DisplayNameChanging;

        public BundleExtension Extension
        {
            get => extension;
            set
            {
                if (extension == value)
                {
                    return;
                }

                extension = value;
                DisplayNameChanged?.Invoke(this, new NameEventArgs(DisplayName));
            }
        }

        public string Name
        {
            get => name;
            set
            {
                if (name == value)
                {
                    return;
                }

                // Listeners get the old display name here and the new one after the assignment.
                DisplayNameChanging?.Invoke(this, new NameEventArgs(DisplayName));
                name = value;
                DisplayNameChanged?.Invoke(this, new NameEventArgs(DisplayName));
            }
        }

        public string NameWithExtension => (Extension == BundleExtension.Job) ? name + BundleFileExtension.ScatterJobExtension : name + BundleFileExtension.ScatterPackageExtension;

        /// <summary>
        /// The extension is shown only when the current name and extension still match the opened
        /// file. For example, with the file "C:\b\Foo.scatterJob", the name Foo and the Job
        /// extension, the result is "Foo.scatterJob". After a rename to Bar, the result is just
        /// "Bar".
        /// </summary>
        public string DisplayName => HasFile && NameWithExtension == OriginalNameWithExtension ? NameWithExtension : name;

        public bool HasFile => !string.IsNullOrWhiteSpace(OriginalFilePath);

        public bool IsInitialState => string.IsNullOrWhiteSpace(name);

        public string OriginalFilePath
        {
            get => originalFilePath;
            set
            {
                if (originalFilePath == value)
                {
                    return;
                }

                originalFilePath = value;
                DisplayNameChanged?.Invoke(this, new NameEventArgs(DisplayName));
            }
        }

        public string OriginalFileName => Path.GetFileNameWithoutExtension(originalFilePath);

        /// <summary>
        /// Null when no known extension ends the path, including the default empty path.
        /// </summary>
        public BundleExtension? OriginalFileExtension => OriginalFilePath.EndsWith(BundleFileExtension.ScatterJobExtension) ? BundleExtension.Job
                                                             : OriginalFilePath.EndsWith(BundleFileExtension.ScatterPackageExtension) ? BundleExtension.Package
                                                                 : default(BundleExtension?);

        /// <summary>
        /// Only a backslash is treated as a separator, so a path that uses forward slashes is
        /// compared in full.
        /// </summary>
        private string OriginalNameWithExtension => OriginalFilePath.Split('\\').Last();
    }
}
