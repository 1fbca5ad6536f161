/*
 * Looks up directories and files by path for a controller version, given either as text or as a
 * Version.
 */
using System;

namespace Landalia.ControllerFiles
{
    public interface IControllerFileProvider
    {
        IControllerDirectory GetDirectory(string path, string version);

        IControllerDirectory GetDirectory(string path, Version version);

        IControllerFile GetFile(string path, string version);

        IControllerFile GetFile(string path, Version version);
    }
}
