/*
 * Passes resource lookups through to a System.Resources.ResourceManager behind the
 * IResourceManagerWrapper interface, handing each key unchanged to GetObject or GetString.
 */
using System;
using System.Resources;
using JetBrains.Annotations;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;

namespace BelneVel.Inspection.RobotInfo.Logic
{
    public class ResourceManagerWrapper : IResourceManagerWrapper
    {
        private readonly ResourceManager resourceManager;
        /// <summary>
        /// A null manager is rejected here, so neither lookup has to check it.
        /// </summary>
        public ResourceManagerWrapper([NotNull] ResourceManager resourceManager)
        {
            if (resourceManager == null)
            {
                throw new ArgumentNullException("resourceManager");
            }

            this.resourceManager = resourceManager;
        }
        public object GetObject(string resourceKey)
        {
            return this.resourceManager.GetObject(resourceKey);
        }
        public string GetString(string resourceKey)
        {
            return this.resourceManager.GetString(resourceKey);
        }
    }
}
