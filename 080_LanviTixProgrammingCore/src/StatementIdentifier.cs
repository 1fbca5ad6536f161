using System;
using LanviTix.ProgrammingCore.Statements;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// This structure describes a unique statement identfier based on a module name and a line span within the module.
    /// </summary>
    /// <remarks>
    /// Note that in most cases it is enough to register a breakpoint by its <see cref="IKrlNode"/>, because it provides the <see cref="IKrlNode.Module">module</see> and <see cref="IKrlNode.Line">line start</see>.
    /// Since release 4.10.1 LANDALIA.Sim provides a function IKrlNode.Serialize() that creates a string e.g. "Module.Submit[970:976]".
    /// However, this structure provides a more general approach, because it implements IEquatable and could be seen as an interface between both kernels LANDALIA.Sim and LANDALIA.SimCore.
    /// Corresponding extension methods to provide both variants are <see cref="StatementExtensions.GetStatementIdentifier(BelneVel.Krl2.Contracts.IKrlNode)">GetStatementIdentifier of IKrlNode</see>
    /// and <see cref="StatementExtensions.GetStatementIdentifier(TelveVo.Create3D.IStatement)">GetStatementIdentifier of IStatement</see>.
    /// </remarks>
    public struct StatementIdentifier : IEquatable<StatementIdentifier>
    {
        /// <summary>
        /// Defines an <see cref="StatementIdentifier"/> that is undefined.
        /// </summary>
        public static readonly StatementIdentifier Undefined;

        /// <summary>
        /// Initializes a new statement identifier for the given module name and line span.
        /// </summary>
        /// <param name="moduleName">The module name (relative or application-specific folder/file).</param>
        /// <param name="lineSpan">The <see cref="LineSpan"/> within the module.</param>
        public StatementIdentifier(string moduleName, LineSpan lineSpan)
        {
            ModuleName = moduleName;
            LineSpan = lineSpan;
        }

        /// <inheritdoc />
        public bool Equals(StatementIdentifier other)
        {
            // Module names compare case-insensitively, and GetHashCode uses the same comparer so
            // hashing agrees with equality.
            return string.Equals(ModuleName, other.ModuleName, StringComparison.InvariantCultureIgnoreCase) && LineSpan.Equals(other.LineSpan);
        }

        /// <summary>
        /// Gets the module name.
        /// </summary>
        public string ModuleName { get; }

        /// <summary>
        /// Gets the <see cref="LineSpan"/>.
        /// </summary>
        public LineSpan LineSpan { get; }

        /// <summary>
        /// Gets the statement identifier for the given statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>The statement identifier.</returns>
        public static StatementIdentifier For(IKrlNode statement)
        {
            return new StatementIdentifier(statement.Module.Name, GetLineSpan(statement));
        }

        /// <summary>
        /// Gets the statement identifier for the given statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>The statement identifier.</returns>
        public static StatementIdentifier For(IStatement statement)
        {
            return new StatementIdentifier(statement.Routine.Program.Name, statement.GetLineSpan());
        }

        /// <inheritdoc />
        public static bool operator ==(StatementIdentifier left, StatementIdentifier right)
        {
            return left.Equals(right);
        }

        /// <inheritdoc />
        public static bool operator !=(StatementIdentifier left, StatementIdentifier right)
        {
            return !left.Equals(right);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is StatementIdentifier identifier && Equals(identifier);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // A null module name hashes to 0; multiplying by 397 spreads the bits before
                // combining them with the line span hash.
                return ((ModuleName != null ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(ModuleName) : 0) * 397) ^ LineSpan.GetHashCode();
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"{nameof(ModuleName)}: {ModuleName}, {nameof(LineSpan)}: {LineSpan}";
        }

        private static LineSpan GetLineSpan(IKrlNode statement)
        {
            // A fold spans up to its EndFold line; if it has none, the parsed end line is used
            // instead.
            if (statement is IKrlFold fold) // there should be always an EndFold (for now)
            {
                return fold.EndFold == null ? new LineSpan(fold.Line, fold.ParsedToLine) : new LineSpan(fold.Line, fold.EndFold.Line);
            }

            return new LineSpan(statement.Line, statement.ParsedToLine);
        }
    }
}
