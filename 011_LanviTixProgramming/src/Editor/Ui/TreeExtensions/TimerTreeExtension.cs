/*
 * Adds wait-time content to statements that WaitTimeContent reports as possibly relevant, and
 * timer content to every inline-form statement. Both kinds are fed by the debug scope's trace data
 * and get their own data template. The debug scope is resolved once in the constructor from the
 * program's interpreter type. No per-node state is kept, so RemoveNode is empty and Dispose only
 * sets the flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Tree;
using TelveVo.Create3D;

namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
    internal class TimerTreeExtension : ITreeExtension, IDisposable
    {
        private readonly IInterpreterDebugScope debugScope;
        private readonly DataTemplate timerTemplate;
        private readonly DataTemplate waitTimeTemplate;
        private bool disposed;

        public TimerTreeExtension(IManagedProgram managedProgram, IRobotDebugScope robotDebugScope, DataTemplate timerTemplate, DataTemplate waitTimeTemplate)
        {
            this.timerTemplate = timerTemplate;
            this.waitTimeTemplate = waitTimeTemplate;

            var interpreterType = robotDebugScope.GetInterpreterType(managedProgram);
            debugScope = robotDebugScope.GetInterpreterDebugScope(interpreterType);
        }

        #region Tree extension

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public int Priority => 25;

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This method is called internally, so it knows the argument will never be null.")]
        public void AddNode(ITreeExtensionContext context)
        {
            // The two checks are independent, so an inline-form statement that is also wait-time
            // relevant receives both contents.
            if (context.Node.Source is IStatement statement && WaitTimeContent.CouldBeWaitTimeRelevant(statement))
            {
                context.AddContent(new WaitTimeContent(statement, debugScope.TraceData)
                {
                    DataTemplate = waitTimeTemplate
                });
            }

            // Every inline-form statement gets a TimerContent, but that content leaves Value null
            // unless the statement is a timer stop.
            if (context.Node.Source is LanviTix.Programming.TechnologyCore.Statements.InlineFormStatement inlineFormStatement)
            {
                context.AddContent(new TimerContent(inlineFormStatement, debugScope.TraceData)
                {
                    DataTemplate = timerTemplate
                });
            }
        }

        public void RemoveNode(IExtensibleNode node)
        {
        }

        #endregion

        #region Implementation

        /// <summary>
        /// This method is called from the IDisposable.Dispose.
        /// When disposing == false, all unmanaged resources should be released but not managed ones.
        /// And when (disposing == true), all resources can be released.
        /// </summary>
        /// <param name="disposing">Specifies whether managed objects should be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // ReSharper disable once UseIsOperator.2
            if (!disposed && disposing)
            {
            }

            disposed = true;
        }
        #endregion
    }
}
