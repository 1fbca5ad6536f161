using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines a case scope of a conditional statement.
    /// </summary>
    public interface ILanviTixCaseScopeStatement : ILanviTixConditionalEntryStatement
    {
        /// <summary>
        /// Gets the case scope type.
        /// </summary>
        LanviTixCaseScopeType CaseType { get; }

        /// <summary>
        /// Gets a value indicating whether the scope still belongs to the program.
        /// </summary>
        bool IsValid { get; }
    }
}
