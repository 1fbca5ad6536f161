/*
 * Attaches a MotionTimeContent to each tree node whose source is an inline-form motion statement,
 * a motion statement or a spline block statement. Every content gets the same debug scope,
 * simulation control and data template. The debug scope is resolved once in the constructor from
 * the program's interpreter type. Contents are created in AddNode, and the extension keeps no
 * per-node state, so RemoveNode is empty and Dispose only sets the flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using LanviTix.Programming.Statements;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Tree;

namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
    internal class MotionTimeTreeExtension : ITreeExtension, IDisposable
    {
        private readonly IInterpreterDebugScope debugScope;
        private readonly ISimulationControl simulationControl;
        private readonly DataTemplate motionTimeTemplate;
        private bool disposed;

        public MotionTimeTreeExtension(IManagedProgram managedProgram, ISimulationControl simulationControl, IRobotDebugScope robotDebugScope, DataTemplate motionTimeTemplate)
        {
            this.simulationControl = simulationControl;
            this.motionTimeTemplate = motionTimeTemplate;

            // The program's interpreter type selects the debug scope that supplies trace data and
            // interpreter state to the contents.
            var interpreterType = robotDebugScope.GetInterpreterType(managedProgram);
            debugScope = robotDebugScope.GetInterpreterDebugScope(interpreterType);
        }

        #region Tree extension

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public int Priority => 20;

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This method is called internally, so it knows the argument will never be null.")]
        public void AddNode(ITreeExtensionContext context)
        {
            // The three type checks are independent, so a source that matches more than one type
            // gets one content per match.
            if (context.Node.Source is InlineFormMotionStatement motionStatement)
            {
                context.AddContent(new MotionTimeContent(motionStatement, simulationControl, debugScope)
                {
                    DataTemplate = motionTimeTemplate
                });
            }

            if (context.Node.Source is MotionStatement statement)
            {
                context.AddContent(new MotionTimeContent(statement, simulationControl, debugScope)
                {
                    DataTemplate = motionTimeTemplate
                });
            }

            if (context.Node.Source is ISplineBlockStatement splineBlockStatement)
            {
                context.AddContent(new MotionTimeContent(splineBlockStatement, simulationControl, debugScope)
                {
                    DataTemplate = motionTimeTemplate
                });
            }
        }

        /// <summary>
        /// Empty, because this extension does not track the nodes it extends.
        /// </summary>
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
