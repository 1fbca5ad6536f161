/*
 * Owns a fresh temporary folder for the lifetime of the object. The constructor creates it under
 * the system temp path with a random name, and Dispose removes it with everything inside, so the
 * provider should be disposed once its contents are no longer needed.
 */
using System;
using System.IO;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Diagnostics;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.EditorsAdapter.KinematicTransformation
{
    class MadaProvider : IDisposable
    {
        readonly bool deleteFolderByDispose;

        public MadaProvider()
        {
            deleteFolderByDispose = true;
            MadaPath = CreateNewTempDirectory();
        }

        public string MadaPath { get; private set; }

        public void Dispose()
        {
            if (deleteFolderByDispose && Directory.Exists(MadaPath))
                DeleteDirectory(MadaPath);
        }

        static string CreateNewTempDirectory()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }

        static void DeleteDirectory(string directory)
        {
            // Files are deleted first, then the folder tree.
            Directory.GetFiles(directory, "*", SearchOption.AllDirectories).ForEach(File.Delete);
            Directory.Delete(directory, true);
        }
    }
}
