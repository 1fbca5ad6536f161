/*
 * Runs a Python script behavior of a named world component in response to a KRL comment. The
 * script is located while the comment is processed. It then runs either immediately or as a motion
 * action, and in both cases Compile is queued on the WPF application dispatcher.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using BelneVel.KrlInterpreter.CommentProcessing;
using LanviTix.Programming.Statements;
using TelveVo.Create3D;

namespace LanviTix.Programming.Simulation
{
    internal class PythonProcessor : ConfigurableCommentProcessor
    {
        private readonly IApplication application;

        public PythonProcessor()
        {
            // The application is resolved from the Caliburn.Micro IoC container once, at
            // construction.
            this.application = IoC.Get<IApplication>();
        }

        public override string Name => "Python";

        public override bool Process(string comment, ICommentProcessorContext context)
        {
            if (!this.IsEnabled)
                return false;

            if (!PythonStatement.TryParse(comment, out var componentName, out var scriptName, out bool registerCallback))
                return false;

            var script = FindScript(componentName, scriptName);

            // A missing component or script still counts as handled: the method returns true,
            // nothing runs and no message is produced.
            if (script == null)
                return true;

            if (registerCallback)
            {
                context.RegisterMotionAction(() => {
                    RunScript(script);
                });
            }
            else
            {
                RunScript(script);
            }

            return true;
        }

        private static void RunScript(IPythonScript script)
        {
            // BeginInvoke queues Compile asynchronously on the UI thread; the caller, possibly the
            // interpreter thread, does not wait for it.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(script.Compile));
        }

        private IPythonScript FindScript(string componentName, string scriptName)
        {
            // The component name must match exactly, case included. The script name is compared
            // ignoring case, and a blank script name selects the first Python behavior found.
            var comp = this.application.World.Components.FirstOrDefault(x => string.Equals(x.Name, componentName, StringComparison.Ordinal));
            if (comp == null)
                return null;

            return
                string.IsNullOrWhiteSpace(scriptName)
                    ? comp.Behaviors.OfType<IPythonScript>().FirstOrDefault()
                    : comp.Behaviors.OfType<IPythonScript>().FirstOrDefault(x => string.Equals(x.Name, scriptName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
