/*
 * Holds a statement together with a PreviousStatementType tag, both set once in the constructor;
 * ToString prints the type, a colon, then the statement.
 */
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Statements
{
    public class PreviousStatement
    {
        public PreviousStatement(IStatement statement, PreviousStatementType previousType)
        {
            Statement = statement;
            PreviousType = previousType;
        }
        public IStatement Statement { get; }
        public PreviousStatementType PreviousType { get; }

        public override string ToString()
        {
            return $"{PreviousType}: {Statement}";
        }
    }
}
