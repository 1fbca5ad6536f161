namespace BelneVel.Krl
{
    using System.Collections.Generic;

    using Serialization;

    using Interfaces;

    /// <summary>
    /// SWITCH case expression statement
    /// </summary>
    public class SwitchCase : Statement, IStatementContainer, IStatementHolder, ISpanLines
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public SwitchCase()
        {
            Statements = new List<Statement>();
            SwitchIds = new List<SwitchId>();
        }
        #endregion

        /// <summary>
        /// Gets or sets a list of "case" expression.
        /// </summary>
        public List<SwitchId> SwitchIds { get; set; }

        /// <summary>
        /// Gets or sets the statements.
        /// </summary>
        public List<Statement> Statements { get; set; }

        #region Public methods
        /// <summary>
        /// The statement passed in is returned, which allows inline construction.
        /// </summary>
        public Statement AddStatement(Statement statement)
        {
            Statements.Add(statement);
            return statement;
        }
        #endregion

        public IEnumerable<Statement> GetStatements()
        {
            return this.Statements;
        }

        /// <summary>
        /// The case labels only; the owning SWITCH writes the statements.
        /// </summary>
        public override string ToKrl(System.Version version, IndentationCounter indentationCounter)
        {
            return SwitchIds.Count == 0 ? "DEFAULT" : "CASE " + string.Join(", ", SwitchIds.ConvertAll(x => x.ToKrl(version, indentationCounter)));
        }

        public int StartLine
        {
            get { return this.ParsedFromLine; }
        }
        /// <summary>
        /// A case has no end marker of its own, so -1 and a null end element are reported.
        /// </summary>
        public int EndLine
        {
            get { return -1; }
        }

        public KrlElement StartElement
        {
            get { return this; }
        }

        public KrlElement EndElement
        {
            get { return null; }
        }
    }
}
