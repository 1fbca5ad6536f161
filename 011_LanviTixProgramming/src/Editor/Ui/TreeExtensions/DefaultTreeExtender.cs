/*
 * MEF-exported tree extender that adds debugging extensions to the program tree. The constructor
 * loads four DataTemplates from the packed TreeExtenderResources.xaml dictionary once and shares
 * them across all calls. Each CreateTreeExtensions call looks up the robot debug scope for the
 * selected program's component. When a scope exists, it lazily yields the interpreter-state, timer
 * and motion-time extensions in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Tree;

namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
    [Export(typeof(ITreeExtender))]
    internal class DefaultTreeExtender : ITreeExtender
    {
        private readonly IDebugManager debugManager;
        private readonly Lazy<ISimulationControl> simulationControl;
        private readonly DataTemplate interpreterStateTemplate;
        private readonly DataTemplate timerTemplate;
        private readonly DataTemplate motionTimeTemplate;
        private readonly DataTemplate waitTimeTemplate;

        [ImportingConstructor]
        public DefaultTreeExtender([Import] IDebugManager debugManager, [Import] Lazy<ISimulationControl> simulationControl)
        {
            this.debugManager = debugManager;
            this.simulationControl = simulationControl;

            var dictionary = new ResourceDictionary {Source = new System.Uri("pack://application:,,,/LanviTix.Programming;component/Editor/Ui/TreeExtensions/TreeExtenderResources.xaml")};
            this.interpreterStateTemplate = (DataTemplate)dictionary["InterpreterStateTemplate"];
            this.timerTemplate = (DataTemplate)dictionary["TimerTemplate"];
            this.waitTimeTemplate = (DataTemplate)dictionary["WaitTimeTemplate"];
            this.motionTimeTemplate = (DataTemplate)dictionary["MotionTimeTemplate"];
        }

        [SuppressMessage("Minor Code Smell", "S2325:Methods and properties that don't access instance data should be static", Justification = "Interface implementation.")]
        public IEnumerable<ITreeExtension> CreateTreeExtensions(ITreeExtenderContext context)
        {
            // A null selected program, manager or component reaches GetRobotDebugScope as null;
            // when no debug scope comes back, the sequence is empty.
            IRobotDebugScope debugScope = debugManager.GetRobotDebugScope(context.SelectedProgram?.Manager?.Component);
            if (debugScope == null)
                yield break;

            yield return new InterpreterStateTreeExtension(context.SelectedProgram, debugScope, interpreterStateTemplate);
            yield return new TimerTreeExtension(context.SelectedProgram, debugScope, timerTemplate, waitTimeTemplate);
            // The lazy simulation control is first needed here, only once a consumer enumerates as
            // far as the third extension.
            yield return new MotionTimeTreeExtension(context.SelectedProgram, simulationControl.Value, debugScope, motionTimeTemplate);
        }
    }
}
