using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    ///    Class that can be used to create a new <see cref="IRollout"/>, based on a persisted <see cref="IRolloutTemplate"/>.
    /// </summary>
    internal class RolloutTemplate : IRolloutTemplate, IDisposable
    {
        private bool disposed;
        private IRolloutManager manager;

        /// <summary>
        ///   Initializes a new instance of the <see cref="RolloutTemplate" /> class.
        /// </summary>
        /// <param name="manager"> The rollout manager, the template is part of.</param>
        /// <param name="name"> The rollout name.</param>
        /// <param name="rolloutData"> The data from which a rollout instance will be created.</param>
        public RolloutTemplate([NotNull] IRolloutManager manager, string name, RolloutData rolloutData)
        {
            this.manager = manager ?? throw new ArgumentNullException(nameof(manager));
            this.Name = name;
            // A missing settings block in the stored data falls back to the default settings.
            this.Settings = rolloutData.Settings ?? RolloutSettings.GetDefault();
            this.InstructionFile = rolloutData.InstructionFile;
            // Keeps only the connection info. Any job state held by the stored targets is not
            // carried over.
            this.TargetConnectionInfos = rolloutData.Targets.Select(x => x.ConnectionInfo).ToList();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///    Gets the name of the instruction file, that is used in this rollout.
        /// </summary>
        public string InstructionFile { get; set; }

        /// <summary>
        ///    Gets the name of the rollout.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///    Gets the settings of the rollout.
        /// </summary>
        public RolloutSettings Settings { get; set; }

        /// <summary>
        ///    Gets the list of connection information used to create the list of targets in the rollout.
        /// </summary>
        public IList<TargetConnectionInfo> TargetConnectionInfos { get; set; }

        /// <summary>
        ///    Creates a new rollout instance with the initial properties.
        /// </summary>
        /// <returns>
        ///   A new rollout instance.
        /// </returns>
        public IRollout Create()
        {
            if (disposed)
            {
                // Create is refused after Dispose because the manager reference has been cleared.
                throw new ObjectDisposedException("RolloutTemplate");
            }

            return this.manager.CreateRollout(this.Name, this.InstructionFile, this.TargetConnectionInfos, this.Settings);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Do not dispose manager it's only associated not owned.
                    this.manager = null;
                }
            }
            // Set even on the finalizer path, so a repeated Dispose is a no-op.
            this.disposed = true;
        }
    }
}
