/*
 * The final build step: it only reports a Done progress step with a fixed weight of 5.
 */
namespace BelneVel.CodeGeneration
{
    using System;
    using Syritia.Archive;
    using Syritia.ObjectStore;
    using Contracts;

    public class FinishingStep : IBuildStep
    {
        private IObjectStore objectStore;

        public FinishingStep(IServiceProvider serviceProvider)
        {
            this.ServiceProvider = serviceProvider;
        }

        public BuildContext Context { get; set; }

        public string Message
        {
            get { return BelneVel.CodeGeneration.Properties.Resources.Done; }
        }

        public IObjectStore ObjectStore
        {
            // Resolved on first access and cached; a null result is not cached, so the lookup
            // repeats on the next read.
            get { return this.objectStore ?? (this.objectStore = this.ServiceProvider.GetService(typeof(IObjectStore)) as IObjectStore); }
        }

        public int PrecentualWeight
        {
            get { return 5; }
        }

        public IServiceProvider ServiceProvider { get; set; }

        public string Title
        {
            get { return BelneVel.CodeGeneration.Properties.Resources.Done; }
        }

        public void Run(IBuildRun buildRun)
        {
            buildRun.EnterNextStep(this.Title, this.Message, this.PrecentualWeight);
        }
    }
}
