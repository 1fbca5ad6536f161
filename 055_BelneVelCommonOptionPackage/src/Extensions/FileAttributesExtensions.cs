/*
 * Turns the four boolean flags of an IFileAttributes into one combined ExternalFileProperty value.
 */
namespace BelneVel.Common.OptionPackage.Extensions
{
    using AtomsServices.Interfaces.ExternalFile;
    using Contracts;

    public static class FileAttributesExtensions
    {
        /// <summary>
        /// When this is called on a null reference, the first property read throws
        /// NullReferenceException.
        /// </summary>
        public static ExternalFileProperty GetExternalFileProperty(this IFileAttributes fileAttributes)
        {
            // Starts from the enum's zero value and ORs in one flag per true attribute. For
            // example, hidden and read-only give Hidden | ReadOnly, and all false gives the zero
            // value.
            var externalFileProperty = new ExternalFileProperty();
            if (fileAttributes.IgnoreFileHistoryOnReinstall)
            {
                externalFileProperty |= ExternalFileProperty.IgnoreFileHistoryOnReinstall;
            }

            if (fileAttributes.IgnoreFileHistoryOnUpdate)
            {
                externalFileProperty |= ExternalFileProperty.IgnoreFileHistoryOnUpdate;
            }

            if (fileAttributes.IsHidden)
            {
                externalFileProperty |= ExternalFileProperty.Hidden;
            }

            if (fileAttributes.IsReadOnly)
            {
                externalFileProperty |= ExternalFileProperty.ReadOnly;
            }

            return externalFileProperty;
        }
    }
}
