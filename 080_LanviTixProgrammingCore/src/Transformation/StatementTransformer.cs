/*
 * Base for transformers that map one LanviTix statement type to one KRL statement type in both
 * directions. The non-generic entry points cast the statement from the context and pass it to the
 * abstract typed methods. Derived classes supply the two conversions and Priority.
 */
namespace LanviTix.ProgrammingCore.Transformation
{
    using System;
    using System.Linq;
    using LanviTix.ProgrammingCore.Statements;
    using LanviTix.ProgrammingCore.Transformation.KrlToModel;
    using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
    using BelneVel.Krl2.Contracts;
    using TelveVo.Create3D;

    public abstract class StatementTransformer<TSimStatement, TKrlStatement> : ILanviTixStatementToKrlTransformer, IKrlToLanviTixStatementTransformer
        where TSimStatement : IStatement
        where TKrlStatement : IKrlStatement
    {
        public abstract int Priority { get; }

        public abstract void TransformToKrl(TSimStatement statement, ILanviTixStatementTransformationContext context);

        /// <summary>
        /// Claims one KRL statement when the first one is of TKrlStatement, else 0, also for an
        /// empty list; overrides can claim more.
        /// </summary>
        public virtual int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            IKrlStatement statement = context.Statements.FirstOrDefault();
            return statement is TKrlStatement ? 1 : 0;
        }

        public void Transform(IKrlToLanviTixTransformationContext context)
        {
            // A primary statement of another type makes this cast throw InvalidCastException.
            TKrlStatement lStatement = (TKrlStatement)context.GetPrimaryStatement();
            TransformToSimStatement(lStatement, context);
        }

        public bool CanHandle(IStatement statement)
        {
            // Exact type match: a subclass of TSimStatement is not handled.
            return statement.GetType() == typeof(TSimStatement);
        }

        public virtual void Transform(ILanviTixStatementTransformationContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            TransformToKrl((TSimStatement)context.Statement, context);
        }

        /// <summary>
        /// Example: indent setting unset and comment "Move" give " ;Move"; no comment gives an
        /// empty string.
        /// </summary>
        protected virtual string GetComment(IStatement statement, ILanviTixStatementTransformationContext context,
            string commentName)
        {
            string preComment = context.Settings.GetSetting("PreCommentIndent", " ");
            string comment = statement.GetComment(commentName);
            if (!string.IsNullOrEmpty(comment))
            {
                return preComment + ";" + comment;
            }

            return string.Empty;
        }

        protected virtual string GetComment(IStatement statement, ILanviTixStatementTransformationContext context)
        {
            return GetComment(statement, context, "Comment");
        }

        public abstract void TransformToSimStatement(TKrlStatement statement, IKrlToLanviTixTransformationContext context);
    }
}
