/*
 * Host settings for the service, such as server address and working directory, plus
 * ExecuteSystemRestart to reboot the machine.
 */
namespace BelneVel.Update.Core
{
    public interface IUpdateServiceEnvironment
    {
        string ServerAddress { get; }

        string WorkingDirectory { get; }

        bool EnableDiagnostic { get; }

        string UpdateServicePackageName { get; }

        bool RebootAfterHandlerCompleted { get; }

        void ExecuteSystemRestart();
    }
}
