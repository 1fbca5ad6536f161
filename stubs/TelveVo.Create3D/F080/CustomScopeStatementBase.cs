// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public abstract partial class CustomScopeStatementBase
    {
        public int StatementCount => this.Statements.Count;

        /// <summary>Removes a statement of this scope (see <see cref="RemoveStatement"/>).</summary>
        public void DeleteStatement(IStatement statement) => this.RemoveStatement(statement);

        /// <summary>Adds a new statement of the type at the index (the end when the index is past it).</summary>
        public T AddStatement<T>(int index) where T : IStatement
        {
            T statement = this.AddStatement<T>();
            if (index >= 0 && index < this.Statements.Count - 1)
            {
                this.statements.Remove(statement);
                this.statements.Insert(index, statement);
            }

            return statement;
        }
    }
}
