/*
 * Emits KRL for one routine at a time: first the signature line, then each statement through the
 * highest-priority transformer that accepts it, then END or ENDFCT. Line spans are recorded on the
 * routine and on each statement. Each statement writes into its own child of the parent builder
 * through a new LanviTixStatementTransformationContext, which can call TransformStatement again
 * for nested statements.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
    public class RoutineToKrlTransformer : IRoutineToKrlTransformer
    {
        private readonly IProgramData programData;
        private readonly ILanviTixStatementToKrlTransformer[] transformers;
        private readonly ICodeBuilder programCodeBuilder;
        public ITransformationSettings Settings { get; set; } = TransformationSettings.Default;

        public RoutineToKrlTransformer([ImportMany] IEnumerable<ILanviTixStatementToKrlTransformer> transformers, IProgramData programData, ICodeBuilder codeBuilder)
        {
            if (transformers == null) 
                throw new System.ArgumentNullException(nameof(transformers));
            
            // Sorted once by descending Priority, so the first match in GetTransformer is the
            // highest-priority transformer that can handle the statement. Because
            // OrderByDescending is stable, equal priorities keep their incoming order.
            this.transformers = transformers.OrderByDescending(x => x.Priority).ToArray();
            this.programData = programData ?? throw new System.ArgumentNullException(nameof(programData));
            programCodeBuilder = codeBuilder ?? throw new System.ArgumentNullException(nameof(codeBuilder));
        }

        public void Transform(IRoutineTransformationContext routineContext)
        {
            var commandToAppend = AppendSignature(routineContext);

            var codeBuilder = routineContext.CodeBuilder;
            foreach (var statement in routineContext.Routine.Statements)
            {
                TransformStatement(statement, codeBuilder);
                codeBuilder.AppendLine();
            }
            // The closing keyword is written without a trailing newline, since each statement is
            // already followed by one.
            codeBuilder.Append(commandToAppend);

            routineContext.Routine.SetLineSpan(routineContext.CodeBuilder.GetLineSpan());
        }

        public void TransformStatementInternal(IStatement statement, ICodeBuilder parentCodeBuilder)
        {
            string ComputeName()
            {
                var name = statement.GetType().Name;
                // A child whose type name equals its parent builder's name gets a plus appended,
                // so a statement of type T inside a builder named T is named T+.
                if (parentCodeBuilder.Name == name)
                {
                    name += "+";
                }
                return name;
            }

            var transformer = GetTransformer(statement);
            using (var statementCodeBuilder = parentCodeBuilder.CreateChildBuilder(ComputeName()))
            {
                ExecuteTransformer(transformer, statement, statementCodeBuilder);
            }
        }

        private void ExecuteTransformer(ILanviTixStatementToKrlTransformer transformer, IStatement statement, ICodeBuilder statementCodeBuilder)
        {
            try
            {
                var context = new LanviTixStatementTransformationContext(statement, this, programData, statementCodeBuilder);
                transformer.Transform(context);
                statement.SetLineSpan(statementCodeBuilder.GetLineSpan());
            }
            catch (StatementTransformationException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new StatementTransformationException(statement, ex);
            }
        }

        internal void TransformStatement(IStatement statement, ICodeBuilder codeBuilder)
        {
            TransformStatementInternal(statement, codeBuilder);
        }

        private static string AppendSignature(IRoutineTransformationContext routineContext)
        {
            var name = routineContext.Routine.Name;
            var returnType = routineContext.Routine.GetReturnType();

            // The main routine never gets GLOBAL, while other routines get it when they are marked
            // global. With no return type the line starts DEF name(, and with return type INT it
            // starts DEFFCT INT name(.
            var globalCommand = routineContext.IsMainRoutine ? string.Empty : (routineContext.Routine.GetIsGlobal() ? "GLOBAL " : string.Empty);
            routineContext.CodeBuilder.Append(
                returnType == null
                ? $"{globalCommand}DEF {name}("
                : $"{globalCommand}DEFFCT {returnType} {name}(");

            // Parameter signature strings are joined with a comma and a space, so two parameters
            // appear as A, B between the parentheses.
            var parameters = routineContext.Routine.GetParameterDeclarations().ToArray();
            if (parameters.Length > 0)
            {
                var arguments = parameters.Select(x => x.ToSignatureString());
                var declarations = string.Join(", ", arguments);
                routineContext.CodeBuilder.Append(declarations);
            }

            routineContext.CodeBuilder.AppendLine(")");

            return returnType != null ? "ENDFCT" : "END";
        }

        private ILanviTixStatementToKrlTransformer GetTransformer(IStatement statement)
        {
            foreach (var transformer in transformers)
            {
                if (transformer.CanHandle(statement))
                    return transformer;
            }

            // No transformer accepted the statement, so the transformation stops with an exception
            // that carries the statement.
            throw new UnknownStatementException($"Could not locate a statement transformer for a {statement.GetType().FullName} statement.", statement);
        }
    }
}
