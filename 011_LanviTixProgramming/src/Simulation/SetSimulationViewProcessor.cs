/*
 * Runs the "SetSimulationView" comment found in a KRL program.
 * SetSimulationViewStatementTransformer.ParseKrl parses the comment, and the result either applies
 * an existing named view or creates and adjusts one shared "Custom" view from camera values. Every
 * view change goes through the given dispatcher, either at once or as a motion action registered
 * on the comment context when the config is motion related. The custom view is created on first
 * use and reused by later comments, and Dispose deletes it from the world.
 */
using System;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;
using LanviTix.Programming.Statements.Transformation;
using LanviTix.ProgrammingCore.Conversion;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.CommentProcessing;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using TelveVo.Create3D;

namespace LanviTix.Programming.Simulation
{
    /// <summary>
    ///  Comment processor, that allows to set the simulations 3D view from a KRL-program.
    /// </summary>
    internal class SetSimulationViewProcessor : ConfigurableCommentProcessor, IDisposable
    {
        private readonly IApplication application;
        private readonly ISimComponent component;
        private readonly IMessageService messageService;
        private readonly System.Windows.Threading.Dispatcher dispatcher;
        
        /// <summary>
        /// Null until the first custom-view comment is applied; after that it is updated in place
        /// and deleted in Dispose.
        /// </summary>
        private IView3D customView;

        /// <summary>
        /// Set by the first Dispose call, so the custom view is deleted at most once.
        /// </summary>
        private bool disposed;

        public SetSimulationViewProcessor(
            IApplication application,
            ISimComponent component,
            IMessageService messageService,
            System.Windows.Threading.Dispatcher dispatcher)
        {
            this.application = application;
            this.component = component;
            this.messageService = messageService;
            this.dispatcher = dispatcher;
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the name of the comment processor.
        /// </summary>
        public override string Name => "SetSimulationView";

        /// <summary>
        /// Processes the comment content.
        /// </summary>
        /// <param name="comment">The content of the comment (everything between \; and ;/).</param>
        /// <param name="context">The KRL comment processor context.</param>
        /// <returns>If the comment was processed; otherwise <c>false</c>.</returns>
        public override bool Process(string comment, ICommentProcessorContext context)
        {
            // A disabled processor reports the comment as not processed and leaves the view
            // unchanged.
            if (!IsEnabled)
            {
                return false;
            }

            var config =
                SetSimulationViewStatementTransformer.ParseKrl(comment);
            // A comment that ParseKrl cannot read gives null and is reported as not processed.
            if (config == null)
            {
                return false;
            }

            if (config.UsePredefinedView)
            {
                SetPredefinedView(context, config);
            }
            else
            {
                SetCustomView(context, config);
            }

            return true;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>True</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Deletion happens only when disposing is true, the processor is not yet disposed and
            // a custom view exists; the flag is set afterwards in every case, so repeated calls do
            // nothing.
            if (!this.disposed && disposing && this.customView != null)
            {
                this.dispatcher?.Invoke(
                    () => { this.application.World.DeleteView(this.customView); });
            }

            this.disposed = true;
        }
        
        private void SetPredefinedView(ICommentProcessorContext context, ISimulationViewStatementConfig config)
        {
            // The view expression is evaluated against the program context now. An empty or
            // whitespace result is ignored without any message.
            var evaluatedView = context.FormatString(config.ViewExpression);
            if (string.IsNullOrWhiteSpace(evaluatedView))
            {
                return;
            }

            // The first valid view whose name matches ignoring case is used, so an evaluated "top"
            // selects a view named "Top".
            var resolvedView = application.World.Views.FirstOrDefault(
                v => v.IsValid && v.Name.Equals(evaluatedView, StringComparison.InvariantCultureIgnoreCase));
            if (resolvedView == null)
            {
                messageService.AppendMessage(
                    string.Format(Programming.Properties.Resources.SimulationViewNotFound, evaluatedView, this.component.Name),
                    MessageLevel.Warning);
                return;
            }

            // When motion related, the view change waits until the registered motion action runs;
            // otherwise it is applied at once through a blocking dispatcher call.
            if (config.MotionRelated)
            {
                context.RegisterMotionAction(() =>
                {
                    this.dispatcher?.Invoke(
                        () => { this.SetPredefinedView(resolvedView, config.Animate); });
                });
            }
            else
            {
                this.dispatcher?.Invoke(
                    () => { this.SetPredefinedView(resolvedView, config.Animate); });
                
            }
        }

        private void SetPredefinedView(IView3D resolvedView, bool animate)
        {
            this.application.ActiveWindow.ApplyView(resolvedView, animate);
            // Every applied view adds a warning naming the view and the component, so the user
            // sees that the program changed the camera.
            this.messageService.AppendMessage(
                string.Format(Programming.Properties.Resources.SimulationViewAdjustedByProgram, resolvedView.Name, this.component.Name),
                MessageLevel.Warning);
        }
        
        private void SetCustomView(ICommentProcessorContext context, ISimulationViewStatementConfig config)
        {
            // All four values are evaluated when the comment is processed, not when a deferred
            // motion action runs. A value that fails to parse becomes null and leaves that camera
            // property unchanged.
            var cameraMatrix = ParseMatrix(context.FormatString(config.CameraPosition));
            var cameraFarPlane = ParseDouble(context.FormatString(config.CameraFarPlane));
            var cameraNearPlane = ParseDouble(context.FormatString(config.CameraNearPlane));
            var cameraFieldOfViewY = ParseDouble(context.FormatString(config.CameraFieldOfViewY));

            if (config.MotionRelated)
            {
                context.RegisterMotionAction(() =>
                {
                    this.dispatcher?.Invoke(
                        () => { this.SetCustomView(cameraMatrix, cameraFarPlane, cameraNearPlane, cameraFieldOfViewY, config.Animate); });
                });
            }
            else
            {
                this.dispatcher?.Invoke(
                    () => { this.SetCustomView(cameraMatrix, cameraFarPlane, cameraNearPlane, cameraFieldOfViewY, config.Animate); });
            }
        }

        private void SetCustomView(
            Matrix? cameraMatrix, double? cameraFarPlane, double? cameraNearPlane, double? cameraFieldOfViewY, bool animate)
        {
            if (this.customView == null)
            {
                // Created only once; later comments modify this same view instead of adding new
                // ones.
                this.customView = this.application.World.CreateView("Custom");
            }
            
            this.application.World.UpdateView(this.customView);
            
            // Each property is set only when a value was parsed. For example, a comment giving
            // only a far plane changes the far plane and keeps the position, near plane and field
            // of view from earlier comments.
            if (cameraMatrix != null)
            {
                this.customView.CameraPosition = cameraMatrix.Value;
            }

            if (cameraFarPlane != null)
            {
                this.customView.CameraFarPlane = cameraFarPlane.Value;
            }

            if (cameraNearPlane != null)
            {
                this.customView.CameraNearPlane = cameraNearPlane.Value;
            }

            if (cameraFieldOfViewY != null)
            {
                this.customView.CameraFieldOfViewY = cameraFieldOfViewY.Value;
            }
            
            this.application.ActiveWindow.ApplyView(this.customView, animate);

            this.messageService.AppendMessage(
                string.Format(Programming.Properties.Resources.SimulationViewAdjustedUnknownByProgram, this.component.Name),
                MessageLevel.Warning);
        }

        private static Matrix? ParseMatrix(string krlFrameString)
        {
            try
            {
                // Trim strips any leading and trailing braces before one pair is added back, so "X
                // 1, Y 2" and "{X 1, Y 2}" both become "{X 1, Y 2}".
                var krlFrame = (IKrlFrame)KrlFrame.FromString(
                    "{" + krlFrameString.Trim('{', '}') + "}");

                var matrix = krlFrame.ToMatrix();
                return matrix;
            }
            catch (System.Exception)
            {
                // Any failure, including a null input failing at Trim, gives null, so the camera
                // position stays as it was.
                return null;
            }
        }

        private static double? ParseDouble(string krlValue)
        {
            if (string.IsNullOrWhiteSpace(krlValue))
            {
                return null;
            }
            
            double value;
            // NumberStyles.Any combined with the invariant culture accepts forms such as " 1.5e3
            // ", which parses to 1500.
            if (double.TryParse(krlValue,
                System.Globalization.NumberStyles.Any,
                CultureInfo.InvariantCulture,
                out value))
                return value;
            
            // Text that does not parse gives null, so the matching camera property is left
            // unchanged.
            return null;
        }
    }
}
