/*
 * Gives one statement's transformer a context for emitting KRL. Text goes straight into that
 * statement's code builder. Nested statements go back through the owning RoutineToKrlTransformer
 * into the same builder. Data stores come from the shared program data. A new context is made for
 * each statement transformation, so its cached default data store lasts only for that statement.
 */
using System;
using System.Collections.Generic;
using LanviTix.ProgrammingCore.Programs;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
    internal class LanviTixStatementTransformationContext : ILanviTixStatementTransformationContext
    {
        private readonly RoutineToKrlTransformer routineTransformer;
        private IStatementDataStore dataStore;

        internal LanviTixStatementTransformationContext(
            IStatement statement,
            RoutineToKrlTransformer routineTransformer,
            IProgramData programData,
            ICodeBuilder codeBuilder)
        {
            Statement = statement ?? throw new ArgumentNullException(nameof(statement));
            this.routineTransformer = routineTransformer ?? throw new ArgumentNullException(nameof(routineTransformer));            
            CodeBuilder = codeBuilder ?? throw new ArgumentNullException(nameof(codeBuilder));
            ProgramData = programData ?? throw new ArgumentNullException(nameof(programData));
        }

        public IStatement Statement { get; }

        public IProgramData ProgramData { get; }

        public void TransformAndAppendLine(IStatement statement) => TransformInternal(statement, appendNewline: true);

        public void TransformAndAppendLine(IList<IStatement> statements) => TransformInternal(statements, appendNewline: true);

        public void TransformAndAppend(IStatement statement) => TransformInternal(statement, appendNewline: false);

        public void TransformAndAppend(IList<IStatement> statements) => TransformInternal(statements, appendNewline: false);

        public void Append(string code) => CodeBuilder.Append(code);

        public void AppendLine(string code) => CodeBuilder.AppendLine(code);

        public void AppendLine() => CodeBuilder.AppendLine();

        public IStatementDataStore GetDataStore()
        {
            // The default store is created on the first request and reused by later calls on this
            // context, whereas GetDataStore(id) asks the program data for a named store on every
            // call.
            return dataStore ?? (dataStore = ProgramData.CreateDataStore());
        }

        public IStatementDataStore GetDataStore(string id)
        {
            return ProgramData.GetOrCreateDataStore(id);
        }

        public ICodeBuilder CodeBuilder { get; }

        public ITransformationSettings Settings => routineTransformer.Settings;

        public override string ToString()
        {
            return CodeBuilder.ToString();
        }

        private void TransformInternal(IList<IStatement> statements, bool appendNewline)
        {
            if (statements.Count <= 0)
                return;

            // Every statement except the last gets a newline after it, and the last gets one only
            // if the caller asked. For A, B, C with appendNewline false, the output is A, newline,
            // B, newline, C.
            var lastStatement = statements[statements.Count - 1];
            foreach (var statement in statements)
            {
                TransformInternal(statement, appendNewline: statement != lastStatement || appendNewline);
            }
        }

        private void TransformInternal(IStatement statement, bool appendNewline)
        {
            // Rejects the context's own statement, compared by reference, so a transformer cannot
            // start transforming its own statement again from inside that transformation.
            if (statement == Statement)
                throw new ArgumentException("Recursive calls of transform method not supported.", nameof(statement));

            routineTransformer.TransformStatement(statement, CodeBuilder);

            if (appendNewline)
                CodeBuilder.AppendLine();
        }
    }
}
