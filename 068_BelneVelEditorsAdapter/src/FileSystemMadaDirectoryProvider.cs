/*
 * Derives a Mada directory from a file path on disk by string manipulation. CreateSession builds a
 * FileSystemSession and keeps it as CurrentSession. The session only stores the computed path, and
 * Dispose clears it, after which MadaDirectory throws.
 */
using System;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.IO;


namespace BelneVel.EditorsAdapter
{
    using BelneVel.EditorsAdapter.Common.KinematicTransformation;
    /// <summary>
    /// File system.
    /// </summary>
    public class FileSystemMadaDirectoryProvider : IMadaDirectoryProvider
    {
        public class FileSystemSession : IMadaDirectorySession
        {
            private string madaDirectory;

            public FileSystemSession(string filePath)
            {
                this.madaDirectory = ComputeMadaDirectory(filePath);
            }

            public void Dispose()
            {
                madaDirectory = null;
            }

            public string MadaDirectory
            {
                get
                {
                    if (madaDirectory == null)
                    {
                        throw new InvalidOperationException("No session defined");
                    }
                    return madaDirectory;
                }
            }

            private string ComputeMadaDirectory(string filePath)
            {
                filePath = filePath.Replace("/", "\\");
                // Example: "C:/Proj/KRC/R1/Program/a.src" becomes "C:\Proj\KRC\R1\Program\a.src".
                // The last "\KRC\" starts right after "C:\Proj", so the result is
                // "C:\Proj\KRC\R1\Mada". The match ignores case. A path with no KRC segment gives
                // -1 here, and Remove then throws ArgumentOutOfRangeException.
                int projectEnd = filePath.LastIndexOf("\\KRC\\", StringComparison.InvariantCultureIgnoreCase);
                filePath = filePath.Remove(projectEnd);
                filePath = Path.Combine(filePath, @"KRC\R1\Mada");
                return filePath;
            }
        }

        public IMadaDirectorySession CurrentSession
        {
            get;
            private set;
        }

        public IMadaDirectorySession CreateSession(string filePath)
        {
            CurrentSession = new FileSystemSession(filePath);
            return CurrentSession;
        }
    }
}
