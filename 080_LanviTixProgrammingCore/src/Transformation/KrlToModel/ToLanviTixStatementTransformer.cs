/*
 * Base for transformers that each handle one statement of type T. It claims exactly one statement
 * when the head statement is a T and none otherwise, then casts the primary statement and passes
 * it to the typed Transform.
 */
namespace LanviTix.ProgrammingCore.Transformation.KrlToModel
{
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.Krl2.Contracts;

    public abstract class ToLanviTixStatementTransformer<T> : IKrlToLanviTixStatementTransformer where T : IKrlStatement
    {
        public abstract void Transform(T statement, IKrlToLanviTixTransformationContext context);

        public virtual int GetStatementTransformationCount(IEnumerable<IKrlStatement> statements)
        {
            return statements.FirstOrDefault() is T ? 1 : 0;
        }

        /// <summary>
        /// Not virtual, and it inspects only the primary statement, so derived classes always claim
        /// at most one statement through this overload.
        /// </summary>
        public int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            return context.PrimaryStatement is T ? 1 : 0;
        }

        public void Transform(IKrlToLanviTixTransformationContext context)
        {
            // The cast matches the check above, since a transformer is only chosen when it claimed
            // at least one statement.
            var statement = (T)context.GetPrimaryStatement();
            this.Transform(statement, context);
        }

        /// <summary>
        /// Ties on statement count go to a strictly higher priority, so subclasses override this to
        /// win against the default of -1.
        /// </summary>
        public virtual int Priority { get; } = -1;
    }
}
