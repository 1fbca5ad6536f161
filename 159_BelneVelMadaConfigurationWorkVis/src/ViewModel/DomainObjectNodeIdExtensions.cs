using System;
using System.Runtime.CompilerServices;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel
{
    /// <summary>
    /// The keys of the diagram's nodes.
    /// </summary>
    internal static class DomainObjectNodeIdExtensions
    {
        private static readonly ConditionalWeakTable<IDomainObject, string> DetachedIds = new ConditionalWeakTable<IDomainObject, string>();

        /// <summary>
        /// The key of the node that shows the domain object: its path in the object store; an object
        /// not in a store keeps one id of its own.
        /// </summary>
        public static string GetNodeId(this IDomainObject domainObject)
        {
            return domainObject.AbsolutePath() ?? DetachedIds.GetValue(domainObject, o => Guid.NewGuid().ToString());
        }
    }
}
