/*
 * Describes a process application statement. It is a full statement with naming, properties, batch
 * mode and cloning, plus the approach axis and its base and tool frames. It also gives the
 * position statements and frames it approaches and departs from, and a settable approach speed.
 */
using System;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces
{
    public interface IProcessApplicationStatement : IStatement, INamed, IPropertyContainer, IBatchModeObject, IWrapper, IDisposable, IApiType, ICloneable<IStatement>, ICloneable, IApproachAxis
    {
        event EventHandler PositionToApproachChanged;
        event EventHandler PostitionToDepartFromChanged;

        IRobotFrame Base { get; }

        IPositionStatement PositionStatementToApproach { get; }

        IPositionStatement PositionStatementToDepartFrom { get; }

        IPositionFrame PositionToApproach { get; }

        IPositionFrame PositionToDepartFrom { get; }

        double SpeedForApproachPoint { get; set; }

        IRobotFrame Tool { get; }
    }
}
