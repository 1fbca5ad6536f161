using System;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.CommentProcessing;
using TelveVo.Create3D;

namespace LanviTix.Programming.Simulation
{
    /// <summary>
    /// KrlInterpreterExtension that registers for our comment processors.
    /// </summary>
    internal class LanviTixCommentProcessorExtension : IKrlInterpreterExtension, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LanviTixCommentProcessorExtension"/> class.
        /// </summary>
        /// <param name="application">Application with current simulation state.</param>
        /// <param name="component">Our component to work with.</param>
        /// <param name="messageService">Our message service to write messages.</param>
        public LanviTixCommentProcessorExtension(IApplication application, ISimComponent component, IMessageService messageService)
        {
            // The view processor is built once here and shared by every interpreter this extension
            // registers it with; the dispatcher is null when there is no main window.
            Application = application;
            Component = component;
            MessageService = messageService;
            setSimulationViewProcessor = new SetSimulationViewProcessor(application, component, messageService, WpfApplication.MainWindow?.Dispatcher);
        }

        #endregion

        #region Properties

        /// <summary>Gets the current simulation state.</summary>
        public IApplication Application { get; }

        /// <summary>Gets the simulation scene component we work with.</summary>
        public ISimComponent Component { get; }

        /// <summary>Gets the message service to help with message display.</summary>
        public IMessageService MessageService { get; }
        #endregion

        #region IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Called when an interpreter is created.
        /// </summary>
        /// <param name="controller">The controller of the interpreter.</param>
        /// <param name="interpreter">The created interpreter.</param>
        public void OnInterpreterCreated(IKrlController controller, IKrlInterpreter interpreter)
        {
            interpreter.CommentProcessors.Register(new PrintProcessor(MessageService));
            // Logging comments are still claimed by this processor but it starts disabled.
            interpreter.CommentProcessors.Register(new LoggingProcessor { IsEnabled = false });
            interpreter.CommentProcessors.Register(new PythonProcessor());
            // When multiple processors return 'true' the first registered will decide.
            interpreter.CommentProcessors.Register(new SetSimulationSpeedProcessor(Application, Component, MessageService));

            // The same view processor instance is registered on each created interpreter, so it is
            // only disposed once, with this extension.
            interpreter.CommentProcessors.Register(setSimulationViewProcessor);
            interpreter.CommentProcessors.Register(new RcsSafetySpaceInputProcessor());
            interpreter.CommentProcessors.Register(new RcsSafetyToolNumberProcessor());
        }

        /// <summary>
        /// Called when an interpreter is disposing.
        /// </summary>
        /// <param name="controller">The controller of the interpreter.</param>
        /// <param name="interpreter">The disposing interpreter.</param>
        public void OnInterpreterDisposing(IKrlController controller, IKrlInterpreter interpreter)
        {
        }

        #region Helpers

        /// <inheritdoc />
        /// <param name="disposing">
        /// Dispose resources when true, otherwise attempt to finalize resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the shared view processor is released; the per-interpreter processors created
            // above are not disposed here.
            if (!disposed && disposing)
            {
                setSimulationViewProcessor.Dispose();
            }

            disposed = true;
        }
        #endregion

        #region Fields

        private readonly SetSimulationViewProcessor setSimulationViewProcessor;
        private bool disposed;
        #endregion
    }
}
