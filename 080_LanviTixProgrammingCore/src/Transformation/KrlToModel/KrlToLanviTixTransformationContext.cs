/*
 * Working context for one transformer call. It holds the consumed KRL statements, the target
 * scope, the data access and the parent transformation for nested blocks. AddStatement creates
 * model statements in the scope with line spans kept within the consumed lines. The parameterless
 * form works only for the first added statement; later ones need explicit spans. AddedStatements
 * is a live read-only view of what was added here.
 */
namespace LanviTix.ProgrammingCore.Transformation.KrlToModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using TelveVo.Create3D;
    using LanviTix.ProgrammingCore.Statements;
    using BelneVel.Krl2.Contracts;

    internal class KrlToLanviTixTransformationContext : TransformationContext, IKrlToLanviTixTransformationContext
    {
        private readonly IReadOnlyList<IKrlStatement> allStatements;
        private readonly IList<IStatement> addedStatements = new List<IStatement>();
        /// <summary>
        /// Set by every AddStatement call, so the span-less overload works only before anything is
        /// added.
        /// </summary>
        private bool lineSpanRequired;

        public KrlToLanviTixTransformationContext(IReadOnlyList<IKrlStatement> statements, IStatementScope scope, IStatementTransformation transformation, IKrlDataAccess krlDataAccess, IRoutine routine)
            : base(routine)
        {
            KrlDataAccess = krlDataAccess ?? throw new ArgumentNullException(nameof(krlDataAccess));
            allStatements = statements ?? throw new ArgumentNullException(nameof(statements));
            Scope = scope ?? throw new ArgumentNullException(nameof(scope));
            Transformation = transformation ?? throw new ArgumentNullException(nameof(transformation));
            AddedStatements = new ReadOnlyCollection<IStatement>(addedStatements);
        }

        public IKrlDataAccess KrlDataAccess { get; }

        /// <summary>
        /// Assumes a non-empty list; the transformation always passes at least one statement.
        /// </summary>
        public IKrlStatement GetLastStatement()
        {
            return allStatements[allStatements.Count - 1];
        }

        public IKrlStatement GetPrimaryStatement()
        {
            return allStatements.FirstOrDefault();
        }

        public override IReadOnlyList<IKrlStatement> GetAllStatements()
        {
            return allStatements;
        }

        /// <summary>
        /// Everything after the primary statement, in original order.
        /// </summary>
        public IEnumerable<IKrlStatement> GetRemainingStatements()
        {
            return allStatements.Skip(1);
        }

        public T AddStatement<T>() where T : IStatement
        {
            if (this.lineSpanRequired)
            {
                throw new InvalidOperationException("Adding multiple statements without setting the line span is not allowed.");
            }

            var lineSpan = new LineSpan(GetPrimaryStatement().Line, GetLastStatement().ParsedToLine);
            return AddStatement<T>(lineSpan);
        }

        public T AddStatement<T>(LineSpan lineSpan) where T : IStatement
        {
            var statement = Scope.AddStatement<T>();
            statement.SetLineSpan(this.ValidateLineSpan(lineSpan));
            this.lineSpanRequired = true;
            addedStatements.Add(statement);
            return statement;
        }

        /// <summary>
        /// Nested statements go through the parent transformation into the given scope with fresh
        /// contexts, so they do not appear in this context's AddedStatements.
        /// </summary>
        public void Transform(IEnumerable<IKrlStatement> statements, IStatementScope scope)
        {
            if (statements == null)
            {
                throw new ArgumentNullException(nameof(statements));
            }

            if (scope == null)
            {
                throw new ArgumentNullException(nameof(scope));
            }

            Transformation.Process(statements, scope);
        }

        public IReadOnlyList<IStatement> AddedStatements { get; }

        public IStatementTransformation Transformation { get; }

        internal IStatementScope Scope { get; }

        /// <summary>
        /// An empty group accepts any span; otherwise the span must lie between the first
        /// statement's Line and the last statement's ParsedToLine. With 10 to 14, a span of 9 to 12
        /// fails on the start, 11 to 15 on the end, and 11 to 13 passes.
        /// </summary>
        private LineSpan ValidateLineSpan(LineSpan lineSpan)
        {
            if (this.allStatements.Count == 0)
            {
                return lineSpan;
            }

            var startLine = this.GetPrimaryStatement().Line;
            if (lineSpan.StartLine < startLine)
            {
                throw new ArgumentOutOfRangeException(nameof(lineSpan), $@"The start line ({lineSpan.StartLine}) of the specified line span," + $@" is smaller than the start line ({startLine}) of the first statement.");
            }

            var endLine = this.GetLastStatement().ParsedToLine;
            if (lineSpan.EndLine > endLine)
            {
                throw new ArgumentOutOfRangeException(nameof(lineSpan), $@"The end line ({lineSpan.EndLine}) of the specified line span," + $@" is bigger than the end line ({endLine}) of the last statement.");
            }

            return lineSpan;
        }
    }
}
