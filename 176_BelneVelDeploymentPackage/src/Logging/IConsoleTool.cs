/*
 * Wraps console access: the window width, reading a character code, and writing text with or
 * without a line break.
 */
using BelneVel.CoreUtil.DynamicLoading.Contracts;

namespace BelneVel.DeploymentPackage.Logging
{
    public interface IConsoleTool
    {
        int WindowWidth { get; }

        int Read();

        void Write(string message);

        void WriteLine(string message);
    }
}
