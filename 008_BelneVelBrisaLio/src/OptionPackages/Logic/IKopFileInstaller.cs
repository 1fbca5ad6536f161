using System;
using System.ComponentModel;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Installs and removes add-on (KOP) files, synchronously or in the background.
    /// </summary>
    public interface IKopFileInstaller
    {
        event EventHandler<TaskAbortedEventArgs> TaskAborted;

        event EventHandler<TaskCompletedEventArgs> TaskCompleted;

        event EventHandler<ProgressChangedEventArgs> TaskProgressChanged;

        void Cancel();

        void Delete(string path);

        void DeleteAsync(string filePath);

        void Install(string filePath);

        void InstallAsync(string filePath);
    }
}
