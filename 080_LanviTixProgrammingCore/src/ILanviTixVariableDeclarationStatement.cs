using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Extends <see cref="ILanviTixStatement"/> for the <see cref="LanviTixVariableDeclarationStatement"/>.
    /// </summary>
    public interface ILanviTixVariableDeclarationStatement : ILanviTixStatement
    {
        /// <summary>
        /// Gets or sets the variable name.
        /// </summary>
        string VariableName { get; set; }

        /// <summary>
        /// Gets or sets the variable data type.
        /// </summary>
        string DataType { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="FunctionParameterType"/>.
        /// </summary>
        FunctionParameterType ParameterType { get; set; }

        /// <summary>
        /// Gets or sets the parameter index. The index starts at 1.
        /// </summary>
        int ParameterIndex { get; set; }

        /// <summary>
        /// Creates a string that is a concatenation of the <see cref="DataType"/> and <see cref="VariableName"/>
        /// and additional information, relevant for a subprogram signature line.
        /// </summary>
        string ToSignatureString();
    }
}
