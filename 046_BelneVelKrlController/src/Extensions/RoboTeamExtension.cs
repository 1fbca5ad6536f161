/*
 * Ties one shared sync manager to the lifecycle callbacks of controllers and interpreters so that
 * controllers in a team can synchronize. When a controller is created, its memory manager gets a
 * RoboTeam variables extension. When it is initialized, it is registered with the manager, and it
 * is unregistered again while being disposed. Every new interpreter gets the controller's sync
 * handler as a system-call instance. Robot interpreters also get it as motion sync handler and are
 * attached to the controller's variables handler until they are disposed. After Dispose, the other
 * hooks throw ObjectDisposedException, while the two disposing hooks return quietly.
 */
using System;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlController.Extensions
{
    /// <summary>
    /// Extension for the <see cref="KrlController.Core.KrlController"/> that implements RoboTeam.
    /// </summary>
    public class RoboTeamExtension : KrlControllerExtension, IDisposable
    {
        /// <summary>
        /// Indicates whether this instance was already disposed.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of <see cref="RoboTeamExtension"/>.
        /// </summary>
        public RoboTeamExtension()
            : base()
        {
            // One manager per extension instance, so every controller passed through this instance
            // is registered in the same team registry.
            RoboTeamSyncManager = new RoboTeamSyncManager();
        }

        /// <summary>
        /// Releases all allocated resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns <value>true</value> if this instance was already disposed otherwise <value>false</value>.
        /// </summary>
        public bool Disposed => disposed;

        /// <summary>
        /// Gets the <see cref="IRoboTeamSyncManager"/> instance keeping track of all controllers.
        /// </summary>
        public IRoboTeamSyncManager RoboTeamSyncManager { get; private set; }

        public override void OnControllerCreated(IKrlController controller, IKrlControllerCreationContext creationContext)
        {
            // Checked before EnsureNotDisposed, so a null context is reported as
            // ArgumentNullException even after disposal.
            if (creationContext == null)
            {
                throw new ArgumentNullException(nameof(creationContext));
            }

            EnsureNotDisposed();
            creationContext.MemoryManager.RegisterExtension(new ControllerRoboTeamVariablesExtension());
        }

        public override void OnControllerInitialized(IKrlController controller)
        {
            EnsureNotDisposed();
            // RegisterController throws if the controller is not a KrlModelController, if its
            // $COOP_KRC yields no entries, or if its local name, address or controller is already
            // present; those exceptions leave this hook.
            RoboTeamSyncManager.RegisterController(controller);
        }

        public override void OnControllerDisposing(IKrlController controller)
        {
            // Unregister again if controller is destroyed, we do not care to register it again if the extension was disposed.
            if (Disposed)
            {
                return;
            }

            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            // Unknown controllers are ignored by UnregisterController, which then only refreshes
            // the remaining variables handlers.
            RoboTeamSyncManager.UnregisterController(controller);
        }

        public override void OnInterpreterCreated(IKrlController controller, Core.IInterpreter interpreter, KrlInterpreter.IKrlInterpreter krlInterpreter)
        {
            EnsureNotDisposed();

            if (krlInterpreter == null)
            {
                throw new ArgumentNullException(nameof(krlInterpreter));
            }

            // Null when the controller was never registered with the manager; in that case no
            // system-call instance is added.
            var syncHandler = RoboTeamSyncManager.GetSyncHandlerByController(controller);
            if (syncHandler != null)
            {
                krlInterpreter.SystemCallManager.RegisterInstance(syncHandler);
            }

            // Only register motion sync handler and variable handler in robot interpreter instances
            if (krlInterpreter.InterpreterType != KrlInterpreter.InterpreterType.Robot)
            {
                return;
            }

            var variablesHandler = RoboTeamSyncManager.GetVariablesHandlerByController(controller);
            if(variablesHandler != null)
            {
                // The robot interpreter is handed to the variables handler here and cleared again
                // in OnInterpreterDisposing.
                variablesHandler.RobotInterpreter = krlInterpreter;
            }

            krlInterpreter.SystemCallManager.RegisterMotionSyncHandler(syncHandler);
        }

        public override void OnInterpreterDisposing(IKrlController controller, Core.IInterpreter interpreter, KrlInterpreter.IKrlInterpreter krlInterpreter)
        {
            // After disposal the manager reference is null (see Dispose), so returning early keeps
            // the code below from dereferencing it.
            if (Disposed)
            {
                return;
            }

            if (krlInterpreter == null)
            {
                throw new ArgumentNullException(nameof(krlInterpreter));
            }

            if (krlInterpreter.InterpreterType != KrlInterpreter.InterpreterType.Robot)
            {
                return;
            }

            // Non-robot interpreters never set RobotInterpreter, so only robot ones need to clear
            // it.
            var variablesHandler = RoboTeamSyncManager.GetVariablesHandlerByController(controller);
            if (variablesHandler != null)
            {
                variablesHandler.RobotInterpreter = null;
            }
        }

        internal ControllerSyncHandler GetSyncHandler(IKrlController controller)
        {
            EnsureNotDisposed();
            return RoboTeamSyncManager.GetSyncHandlerByController(controller);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                if (disposing)
                {
                    (RoboTeamSyncManager as IDisposable)?.Dispose();
                    RoboTeamSyncManager = null;
                }
            }

            // Set even when disposing is false, so a second Dispose does nothing.
            disposed = true;
        }

        private void EnsureNotDisposed()
        {
            if (Disposed)
            {
                throw new ObjectDisposedException(nameof(RoboTeamExtension));
            }
        }
    }
}
