/*
 * Returns true only for strings that parse as an absolute UNC URI and that Path.GetFullPath
 * accepts; null throws, and empty or unparsable input returns false.
 */
using System;
using System.IO;

namespace BelneVel.UpdateManager.Utils
{
    public class UncPathValidator : IUncPathValidator
    {
        public bool ValidateUncPath(string uncPath)
        {
            if (uncPath == null)
            {
                throw new ArgumentNullException();
            }

            if (string.IsNullOrEmpty(uncPath))
            {
                return false;
            }

            Uri uri;
            string outputUri = null;

            // Any exception from Uri or GetFullPath counts as invalid; for example, a relative
            // path such as "dir\file" makes the Uri constructor throw.
            try
            {
                uri = new Uri(uncPath);
                outputUri = Path.GetFullPath(uncPath);

                if (!uri.IsAbsoluteUri)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            // Example: "\\server\share" is UNC and passes, while "C:\dir" parses as absolute but
            // is not UNC, so it returns false.
            if (uri.IsUnc)
            {
                return !string.IsNullOrEmpty(outputUri);
            }

            return false;
        }
    }
}
