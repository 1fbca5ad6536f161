/*
 * Removes the connection that links a frame reference to an external offset driver. Execute checks
 * its arguments and the driver's node and machine, and records them with the machine's controller
 * in private-set properties before running the base command. DoExecute forwards those properties
 * and the injected transaction service to the static InternalExecute, which other commands can
 * call directly. InternalExecute looks among the frame reference's external offset driver
 * connections for one whose source is that frame reference and whose sink is the driver. It
 * removes that connection inside a transaction and commits it.
 */
using System;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    /// <summary>
    ///   Removes the pseudo connection between a physical object and an external offset driver.
    /// </summary>
    public class DeleteExternalOffsetDriverConnection : CommandBase, IDeleteExternalOffsetDriverConnection
    {
        /// <summary>
        /// Set once by the constructor, which rejects null, so DoExecute passes it on without its
        /// own check.
        /// </summary>
        public ITransactionService TransactionService { get; private set; }

        /// <summary>
        ///   Initializes a new instance of the <see cref = "DeleteExternalOffsetDriverConnection" /> class.
        /// </summary>
        /// <param name = "objectStore">The object store.</param>
        /// <param name="transactionService">Transactionservice to use</param>
        public DeleteExternalOffsetDriverConnection(IObjectStore objectStore, [NotNull] ITransactionService transactionService)
            : base(objectStore)
        {
            if (transactionService == null)
            {
                throw new ArgumentNullException("transactionService");
            }
            this.TransactionService = transactionService;
        }

        #region IDeleteExternalOffsetDriverConnection Members

        public override string CommandName
        {
            get { return "DeleteExternalOffsetDriverConnection"; }
        }

        #endregion

        #region IDeleteExternalOffsetDriverConnection Members

        public void Execute([NotNull] IFrameReference frameReference, [NotNull] IExternalOffsetDriver externalOffsetDriver)
        {
            if (frameReference == null)
            {
                throw new ArgumentNullException("frameReference");
            }
            if (externalOffsetDriver == null)
            {
                throw new ArgumentNullException("externalOffsetDriver");
            }
            // Node and machine are checked because the controller is read through them below. The
            // controller itself is not checked here; if it is null, InternalExecute throws
            // ArgumentNullException for deviceController.
            if (externalOffsetDriver.KinematicNode == null)
            {
                throw new ArgumentException("externalOffsetDriver.KinematicNode");
            }
            if (externalOffsetDriver.KinematicNode.KinematicMachine == null)
            {
                throw new ArgumentException("externalOffsetDriver.KinematicNode.KinematicMachine");
            }

            FrameReference = frameReference;
            ExternalOffsetDriver = externalOffsetDriver;
            DeviceController = ExternalOffsetDriver.KinematicNode.KinematicMachine.Controller;
            Execute();
        }

		#endregion

		#region Private Methods

		/// <summary>
		///   Removes the external offset driver connection - Internal method that can be involved from 
		///   other commands.
		/// </summary>
		/// <param name = "deviceController">The device controller.</param>
		/// <param name = "frameReference">The frame reference.</param>
		/// <param name = "offsetDriver">The offset driver.</param>
		internal static void InternalExecute([NotNull] IDeviceController deviceController,
											 [NotNull] IFrameReference frameReference,
											 [NotNull] IExternalOffsetDriver offsetDriver,
											 [NotNull] ITransactionService transactionService)
		{
			if (deviceController == null)
			{
				throw new ArgumentNullException("deviceController");
			}
			if (frameReference == null)
			{
				throw new ArgumentNullException("frameReference");
			}
			if (offsetDriver == null)
			{
				throw new ArgumentNullException("offsetDriver");
			}
            if (transactionService == null)
            {
                throw new ArgumentNullException("transactionService");
            }
			// FirstOrDefault picks at most one connection even if several match. When none match,
			// the method returns without opening a transaction.
			IExternalOffsetDriverConnection connection =
			frameReference.GetConnections<IExternalOffsetDriverConnection>(null).FirstOrDefault(c => Equals(c.Source, frameReference) && Equals(c.Sink, offsetDriver));
			if (connection != null)
			{
                using (var transaction = transactionService.GetTransaction(null, true))
                {
                    connection.Remove();
                    // Commit is reached only when Remove returns without throwing.
                    transaction.Commit();
                }
			}
		}

		#endregion

		#region Command Overrides

		/// <summary>
		///   Executes this command.
		/// </summary>
		protected override void DoExecute()
		{
			InternalExecute(DeviceController, FrameReference, ExternalOffsetDriver, this.TransactionService);
		}

		#endregion

		#region Properties

        /// <summary>
        /// These three properties have private setters and are filled only by Execute, which
        /// DoExecute relies on.
        /// </summary>
        public IDeviceController DeviceController { get; private set; }

        public IExternalOffsetDriver ExternalOffsetDriver { get; private set; }

        public IFrameReference FrameReference { get; private set; }

		#endregion
    }
}
