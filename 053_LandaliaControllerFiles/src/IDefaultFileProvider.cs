/*
 * Looks up directories and files by path, controller type and controller version, with the version
 * given either as text or as a Version object.
 */
using System;

namespace Landalia.ControllerFiles
{
    public interface IDefaultFileProvider
    {
        IControllerDirectory GetDirectory(string path, string controllerType, string controllerVersion);

        IControllerDirectory GetDirectory(string path, string controllerType, Version controllerVersion);

        IControllerFile GetFile(string path, string controllerType, string controllerVersion);

        IControllerFile GetFile(string path, string controllerType, Version controllerVersion);
    }
}
