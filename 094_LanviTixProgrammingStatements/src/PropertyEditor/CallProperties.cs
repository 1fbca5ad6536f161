/*
 * Exposes a call statement to a property editor as a function-name row, a comment row and one row
 * per argument. GetProperties is a lazy iterator, so each enumeration reads the statement's
 * current call and called function again. Argument rows read and write the statement's indexer by
 * position. Changing the function name raises PropertyCollectionChanged so the owner enumerates
 * again and picks up the new argument rows.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;

namespace LanviTix.Programming.Statements.PropertyEditor
{
    public class CallProperties : IPropertyBox, IPropertyProvider, INotifyPropertyCollectionChanged, IDisposable
    {
        private readonly CallStatement callStatement;

        private bool disposed;

        public CallProperties(CallStatement callStatement)
        {
            this.callStatement = callStatement;
        }

        public event EventHandler PropertyCollectionChanged;

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // The function-name row offers autocompletion from the statement's completion
            // provider; its setter also signals that the argument rows may have changed.
            yield return PropertySetup.For("FunctionName", () => callStatement.FunctionName, SetFunctionName)
                .WithDisplayName(Resources.FunctionNameDisplayName)
                .SetAutoCompletionItems(GetFunctionAutoCompletionItems());

            yield return PropertySetup.For(callStatement.GetCommentProperty()).WithDisplayName(Resources.CommentDisplayName);

            IKrlCall currentCall = callStatement.GetCurrentCall();
            IKrlFunction krlFunction = callStatement.GetKrlFunction();
            // Takes the larger of the parameter count and the argument count so that extra or
            // missing arguments still get a row. For example, 3 parameters and 2 arguments give 3
            // rows, and 0 parameters with 2 arguments give 2 rows.
            int count = Math.Max(krlFunction?.ParameterDefinitions.Count ?? 0, Math.Max(0, currentCall?.Arguments.Count ?? 0));
            for (int index = 0; index < count; index++)
            {
                // Copies the loop variable because a for loop shares one variable across
                // iterations, and without the copy every getter and setter lambda would see the
                // final index.
                int argumentIndex = index;
                yield return PropertySetup.For($"Argument{argumentIndex}", () => this.GetArgument(argumentIndex), v => this.SetArgument(argumentIndex, v)).WithDisplayName(GetArgumentName(argumentIndex, krlFunction)).WithCategory(Resources.ArgumentsCategory);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only records the disposed state; there is nothing else to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            this.disposed = true;
        }

        private static string GetArgumentName(int argumentIndex, IKrlFunction calledFunction)
        {
            // With no function or no definition at this position, the row is labelled by its
            // 1-based position, so index 0 is formatted with 1.
            if (calledFunction == null || calledFunction.ParameterDefinitions == null || argumentIndex >= calledFunction.ParameterDefinitions.Count)
            {
                return string.Format(Resources.NamedArgumentDisplayName, argumentIndex + 1);
            }

            IKrlParameterDefinition ikrlParameterDefinition = calledFunction.ParameterDefinitions[argumentIndex];
            // A parameter whose In flag is null counts as an input; only an explicit false gets
            // the "OUT " prefix.
            if (ikrlParameterDefinition.In ?? true)
            {
                return ikrlParameterDefinition.Id.Name + " (" + ikrlParameterDefinition.Type.GetName() + ")";
            }

            return "OUT " + ikrlParameterDefinition.Id.Name + " (" + ikrlParameterDefinition.Type.GetName() + ")";
        }

        private string GetArgument(int argumentIndex)
        {
            return this.callStatement[argumentIndex];
        }

        private void SetArgument(int argumentIndex, string value)
        {
            this.callStatement[argumentIndex] = value;
        }

        private void SetFunctionName(string newName)
        {
            this.callStatement.FunctionName = newName;
            EventHandler propertyCollectionChanged = this.PropertyCollectionChanged;
            if (propertyCollectionChanged == null)
            {
                return;
            }

            propertyCollectionChanged(this, EventArgs.Empty);
        }

        private System.Threading.Tasks.Task<IEnumerable<AutoCompletionItem>> GetFunctionAutoCompletionItems()
        {
            // Yields null rather than a task when the statement has no completion provider.
            return this.callStatement.CompletionProvider?.GetFunctionsAsync(this.callStatement.Routine);
        }
    }
}
