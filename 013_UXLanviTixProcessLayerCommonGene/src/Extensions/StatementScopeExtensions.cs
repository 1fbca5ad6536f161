/*
 * Exposes a per-scope accessor on the transformation-changed event set of the 3D event aggregator.
 */
using System;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Common.General.Utilities;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.Extensions
{
    public static class StatementScopeExtensions
    {
        public static EventSetAccessor<IStatementScope> TransformationHasChanged(this IStatementScope scope)
        {
            if (scope == null)
            {
                throw new ArgumentNullException("scope");
            }

            // Yields null when no aggregator is resolved or when its scope event set is null.
            return IoC.Get<IEventAggregator3DTransformationChanging>()?.ScopeTransformationHasChanged?.GetAccessor(scope);
        }
    }
}
