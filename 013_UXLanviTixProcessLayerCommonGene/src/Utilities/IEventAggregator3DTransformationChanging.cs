/*
 * Groups the transformation-changed event sets, keyed by position frame, by statement scope and by
 * position statement.
 */
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.Utilities
{
    public interface IEventAggregator3DTransformationChanging
    {
        IEventSet<IPositionFrame> PositionTransformationHasChanged { get; }

        IEventSet<IStatementScope> ScopeTransformationHasChanged { get; }

        IEventSet<IPositionStatement> StatementTransformationHasChanged { get; }
    }
}
