/*
 * Turns a sequence of KRL statements into model statements by draining a queue. At each step it
 * picks the transformer that claims the most leading statements, breaking ties by priority, and
 * dequeues that many into a new context. ProcessStatements is lazy, so each group is transformed
 * before the next transformer is chosen. The transformation passes itself into every context, so
 * nested blocks recurse through the same transformer set. Failures other than
 * KrlTransformationException are wrapped with the routine and transformer names.
 */
namespace LanviTix.ProgrammingCore.Transformation.KrlToModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using TelveVo.Create3D;
    using BelneVel.Krl2.Contracts;

    public class KrlToLanviTixStatementTransformation : IStatementTransformation
    {
        private readonly IKrlDataAccess krlDataAccess;
        private readonly IRoutine routine;
        /// <summary>
        /// Copied once into an array so every lookup walks the same transformers in the same order.
        /// </summary>
        private readonly IList<IKrlToLanviTixStatementTransformer> transformers;

        public KrlToLanviTixStatementTransformation(IEnumerable<IKrlToLanviTixStatementTransformer> statementTransformers, IKrlDataAccess krlDataAccess, IRoutine routine)
        {
            if (statementTransformers == null)
            {
                throw new ArgumentNullException(nameof(statementTransformers));
            }

            this.transformers = statementTransformers.ToArray();
            this.krlDataAccess = krlDataAccess ?? throw new ArgumentNullException(nameof(krlDataAccess));
            this.routine = routine ?? throw new ArgumentNullException(nameof(routine));
        }

        public void Process(IEnumerable<IKrlStatement> statements, IStatementScope scope)
        {
            foreach (var transformationData in this.ProcessStatements(statements, scope))
            {
                ExecuteTransformation(transformationData);
            }
        }

        /// <summary>
        /// A KrlTransformationException passes through unchanged, so an error raised in a nested
        /// Process call is wrapped only once by the innermost call.
        /// </summary>
        private static void ExecuteTransformation(TransformationData transformationData)
        {
            try
            {
                transformationData.Transformer.Transform(transformationData.Context);
            }
            catch (KrlTransformationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new KrlTransformationException(CreateMessage(transformationData, ex), ex);
            }
        }

        /// <summary>
        /// The "Module" line shows the routine's name; the context then appends its own KRL
        /// details.
        /// </summary>
        private static string CreateMessage(TransformationData transformationData, Exception exception)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("Error while transforming krl to statement");
            stringBuilder.AppendLine();
            stringBuilder.AppendLine("Error: " + exception.Message);
            stringBuilder.AppendLine("Module: " + transformationData.Context.Routine.Name);
            stringBuilder.AppendLine("Transformer: " + transformationData.Transformer.GetType().Name);
            transformationData.Context.AppendKrlInfo(stringBuilder);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// The count check runs on first enumeration, i.e. at the ToArray call, and then exactly
        /// StatementCount statements are dequeued in order.
        /// </summary>
        private IEnumerable<IKrlStatement> GetStatements(Queue<IKrlStatement> queue, TransformationPreparationContext transformerContext)
        {
            if (queue.Count < transformerContext.StatementCount)
            {
                throw new InvalidOperationException("The transformer '" + transformerContext.Transformer.GetType().FullName + "' wants to consume more statements that remaining.");
            }

            for (var i = 0; i < transformerContext.StatementCount; i++)
            {
                yield return queue.Dequeue();
            }
        }

        private IEnumerable<TransformationData> ProcessStatements(IEnumerable<IKrlStatement> statements, IStatementScope scope)
        {
            var statementQueue = new Queue<IKrlStatement>(statements);
            // The loop always ends because TryFindTransformer only returns contexts claiming at
            // least one statement, so every pass shrinks the queue.
            while (statementQueue.Count > 0)
            {
                if (this.TryFindTransformer(statementQueue, out var transformerContext))
                {
                    var transformationStatements = this.GetStatements(statementQueue, transformerContext).ToArray();
                    yield return new TransformationData
                    {
                        Transformer = transformerContext.Transformer,
                        Context = new KrlToLanviTixTransformationContext(transformationStatements, scope, this, this.krlDataAccess, this.routine)
                        {
                            TransformerData = transformerContext.TransformerData
                        }
                    };
                }
                else
                {
                    // Groups already yielded have been transformed by the time this is thrown,
                    // because Process consumes the iterator one item at a time.
                    throw new InvalidOperationException("A transformer for the statement of type '" + statementQueue.Peek().GetType().Name + "' could not be found.");
                }
            }
        }

        /// <summary>
        /// A count of 0 or less is never chosen: at 0, the priority test against a null context is
        /// false. Among equal counts, only a strictly higher priority replaces the current best, so
        /// the earliest transformer wins a full tie. For example, A (1, -1), B (2, -1) and C (2, 5)
        /// select C.
        /// </summary>
        private bool TryFindTransformer(Queue<IKrlStatement> krlStatements, out TransformationPreparationContext transformerContext)
        {
            var bestTransformerStatementCount = 0;
            TransformationPreparationContext bestTransformerContext = null;

            foreach (var transformer in this.transformers)
            {
                var context = new TransformationPreparationContext(transformer, krlStatements, this.routine);
                context.StatementCount = transformer.GetStatementTransformationCount(context);
                if (context.StatementCount == bestTransformerStatementCount)
                {
                    if (transformer.Priority > bestTransformerContext?.Transformer.Priority)
                    {
                        bestTransformerStatementCount = context.StatementCount;
                        bestTransformerContext = context;
                    }
                }
                else if (context.StatementCount > bestTransformerStatementCount)
                {
                    bestTransformerStatementCount = context.StatementCount;
                    bestTransformerContext = context;
                }
            }

            transformerContext = bestTransformerContext;
            return transformerContext != null;
        }

        private class TransformationData
        {
            public KrlToLanviTixTransformationContext Context { get; set; }

            public IKrlToLanviTixStatementTransformer Transformer { get; set; }
        }
    }
}
