using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Carries the tool and base frames a statement runs with, plus whether the tool may belong to
    /// an external robot relationship.
    /// </summary>
    public interface ILanviTixFrameDataStatement : IStatement
    {
        /// <summary>
        /// Gets or sets the current tool that is set for this statement
        /// </summary>
        IRobotFrame CurrentTool { get; set; }

        /// <summary>
        /// Gets or sets the current base that is set for this statement
        /// </summary>
        IRobotFrame CurrentBase { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether CurrentTool may be specified as frame of an external
        /// robot relationship.
        /// </summary>
        bool CurrentExternalTcp { get; set; }
    }
}
