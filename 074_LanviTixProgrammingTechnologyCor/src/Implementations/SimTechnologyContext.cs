/*
 * Per-robot context that lazily walks from the robot's KRL executor to its program manager, and
 * from there to the file system and model. Each link is cached the first time it resolves to a
 * non-null value, and a null result is retried on the next access. Destroyed is raised only
 * through NotifyDestroyed, which TechnologyManager calls when the robot becomes invalid.
 */
namespace LanviTix.Programming.TechnologyCore.Implementations
{
    using System;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Io;
    using TelveVo.Create3D;
    using LanviTix.ProgrammingCore.Execution;
    using IProgramManager = LanviTix.ProgrammingCore.Programs.IProgramManager;
    using IKrlRobotExecutor = LanviTix.ProgrammingCore.Execution.IKrlRobotExecutor;

    internal class SimTechnologyContext : ISimTechnologyContext
    {
        private IKrlRobotExecutor krlExecutor;
        private IKrlFileSystem krlFileSystem;
        private IKrlModel krlModel;
        private IProgramManager programManager;

        public SimTechnologyContext(ISimComponent robot)
        {
            this.Robot = robot;
            // The name is copied once, so it stays readable after the robot is gone; it is null
            // when no robot is given.
            this.Name = robot?.Name;
        }

        public event EventHandler Destroyed;

        public string Name { get; }

        public System.Threading.Tasks.Task<IKrlModel> GetKrlModelAsync()
        {
	        var manager = this.ProgramManager;
	        // Unlike KrlModel, this is not cached; each call asks the model manager again.
	        return manager?.KrlModelManager.GetModelAsync(this.ProgramManager.KrlFileSystem);
        }

        public bool IsValid => this.Robot?.IsValid == true;

        public IKrlFileSystem KrlFileSystem => this.krlFileSystem ?? (this.krlFileSystem = this.ProgramManager?.KrlFileSystem);

        public ISimComponent Robot { get; }

        public IKrlModel KrlModel => this.krlModel ?? (this.krlModel = this.ProgramManager?.GetKrlModel());

        internal IKrlRobotExecutor KrlExecutor
        {
            get
            {
                return this.krlExecutor ?? (this.krlExecutor = this.Robot?.GetKrlExecutor());
            }
        }

        internal IProgramManager ProgramManager
        {
            get
            {
                return this.programManager ?? (this.programManager = this.KrlExecutor?.ProgramManager);
            }
        }
        
        internal void NotifyDestroyed()
        {
            this.Destroyed?.Invoke(this, EventArgs.Empty);
        }
    }
}
