/*
 * Creates FileStream instances after validating their arguments, so an undefined mode or access
 * value fails before any file is touched.
 */
using System;
using System.ComponentModel;
using System.IO;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Utils
{
    [UsedImplicitly]
    public class FileStreamFactory : IFileStreamFactory
    {
        public FileStream Create(string fileName, FileMode mode, FileAccess access)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            // FileMode defines only the values 1 through 6, so a mode cast from 0 or 7 is rejected
            // here with InvalidEnumArgumentException.
            if (Enum.IsDefined(typeof(FileMode), mode) == false)
            {
                throw new InvalidEnumArgumentException(nameof(mode), (int) mode, typeof(FileMode));
            }

            if (Enum.IsDefined(typeof(FileAccess), access) == false)
            {
                throw new InvalidEnumArgumentException(nameof(access), (int) access, typeof(FileAccess));
            }

            // The caller owns the returned stream and must dispose it.
            return new FileStream(fileName, mode, access);
        }
    }
}
