namespace Syritia.Components
{
    /// <summary>
    /// Receives the progress of a long running operation.
    /// </summary>
    public interface IProgress
    {
        void Begin(string name, int maxSteps);

        void Progress(float stepsCompleted);

        void Progress(float stepsCompleted, string message);

        IProgress CreateSubProgress();

        bool CancelRequested();

        void EnableCancellation(bool enable);

        void End();
    }
}
