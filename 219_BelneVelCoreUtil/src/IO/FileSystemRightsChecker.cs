/*
 * Decides whether the current Windows user may write to a directory by reading its access control
 * list. Rules are narrowed to those naming the user's SID or one of the user's group SIDs. The
 * result is true when one of three right levels (full control, Write, WriteData) has an Allow rule
 * and no matching Deny rule includes WriteData. Failures while reading the list give false rather
 * than an exception.
 */
namespace BelneVel.CoreUtil.IO
{
    using System.IO;
    using System.Linq;
    using System.Security.AccessControl;
    using System.Security.Principal;

    public class FileSystemRightsChecker : IFileSystemRightsChecker
    {
        public bool CanUserWriteToLocation(string path)
        {
            var currentUser = WindowsIdentity.GetCurrent();
            // GetFullPath runs outside the try, so an invalid path throws to the caller instead of
            // returning false.
            var directoryFullPath = Path.GetFullPath(path);

            try
            {
                // Both explicit and inherited rules are read, with identities as SIDs, so they can
                // be matched by string value against the token's user and group SIDs.
                var rules = Directory
                    .GetAccessControl(directoryFullPath)
                    .GetAccessRules(true, true, typeof(SecurityIdentifier))
                    .OfType<FileSystemAccessRule>()
                    .Where(x => x.IdentityReference.Value == currentUser.User.Value || currentUser.Groups.Any(y => y.Value == x.IdentityReference.Value))
                    .ToList();

                // No rule for the user or any of their groups gives no grounds for write access,
                // so the answer is false.
                if (!rules.Any())
                {
                    return false;
                }

                return HasAccessToWrite(rules);
            }
            catch
            {
                return false;
            }
        }

        private static bool HasAccessToWrite(System.Collections.Generic.IList<FileSystemAccessRule> rules)
        {
            // Each check ends false when a Deny rule includes WriteData, because FullControl and
            // Write both contain that bit. For example, Allow FullControl for a group plus Deny
            // WriteData for the user gives false.
            var result = HasFullControlAccess(rules) || HasWriteAccess(rules) || HasWriteDataAccess(rules);
            return result;
        }

        private static bool HasFullControlAccess(System.Collections.Generic.IList<FileSystemAccessRule> rules)
        {
            if (rules.Any(x => HasFullControl(x, AccessControlType.Allow)))
            {
                if (rules.Any(x => HasFullControl(x, AccessControlType.Deny)))
                {
                    return false;
                }
                // An Allow for full control still loses to a Deny on Write or WriteData, not only
                // to a Deny on full control.
                if (rules.Any(x => HasWriteRight(x, AccessControlType.Deny)))
                {
                    return false;
                }
                if (rules.Any(x => HasWriteDataRight(x, AccessControlType.Deny)))
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        private static bool HasWriteAccess(System.Collections.Generic.IList<FileSystemAccessRule> rules)
        {
            if (rules.Any(x => HasWriteRight(x, AccessControlType.Allow)))
            {
                if (rules.Any(x => HasWriteRight(x, AccessControlType.Deny)))
                {
                    return false;
                }
                if (rules.Any(x => HasWriteDataRight(x, AccessControlType.Deny)))
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        private static bool HasWriteDataAccess(System.Collections.Generic.IList<FileSystemAccessRule> rules)
        {
            if (rules.Any(x => HasWriteDataRight(x, AccessControlType.Allow)))
            {
                if (rules.Any(x => HasWriteDataRight(x, AccessControlType.Deny)))
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        private static bool HasWriteDataRight(FileSystemAccessRule value, AccessControlType type)
        {
            // HasFlag needs every bit of the given right. Write also includes append and attribute
            // bits, so a rule granting only WriteData passes here but fails HasWriteRight.
            return value.FileSystemRights.HasFlag(FileSystemRights.WriteData) && value.AccessControlType == type;
        }

        private static bool HasWriteRight(FileSystemAccessRule value, AccessControlType type)
        {
            return value.FileSystemRights.HasFlag(FileSystemRights.Write) && value.AccessControlType == type;
        }

        private static bool HasFullControl(FileSystemAccessRule value, AccessControlType type)
        {
            return value.FileSystemRights.HasFlag(FileSystemRights.FullControl) && value.AccessControlType == type;
        }
    }
}
