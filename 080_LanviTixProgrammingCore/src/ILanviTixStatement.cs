using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines a basic interface to access data of LANDALIA statements.
    /// </summary>
    public interface ILanviTixStatement : IStatement
    {
        /// <summary>
        /// Gets or sets the <see cref="LineSpan"/>.
        /// </summary>
        LineSpan LineSpan { get; set; }

        /// <summary>
        /// Gets the <see cref="IStatementEnvironment"/> of this statement.
        /// </summary>
        IStatementEnvironment Environment { get; }
    }
}
