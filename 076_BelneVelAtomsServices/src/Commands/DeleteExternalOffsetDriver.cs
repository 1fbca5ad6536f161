/*
 * Deletes an external offset driver. First, when a connection delete command is available, each
 * connection that has a source is removed through that command. The driver itself is then removed
 * inside a named transaction that is committed only after Remove returns.
 */
using System;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.AtomsServices.Commands
{
  /// <summary>
  /// The command to delete an External Offset Driver.
  /// </summary>
  public class DeleteExternalOffsetDriver : CommandBase, IDeleteExternalOffsetDriver
  {
    public DeleteExternalOffsetDriver(IObjectStore objectStore, ITransactionService transactionService)
      : base(objectStore)
    {
      this.TransactionService = transactionService;
    }

    public override string CommandName
    {
      get { return "DeleteExternalOffsetDriver"; }
    }

    /// <summary>
    /// Executes the command with the given External Offset Driver to delete.
    /// </summary>
    /// <param name="externalOffsetDriver">The External Offset Driver to delete.</param>
    public void Execute(IExternalOffsetDriver externalOffsetDriver)
    {
      this.ExternalOffsetDriver = externalOffsetDriver;
      this.Execute();
    }

    /// <summary>
    /// Gets the External Offset Driver.
    /// </summary>
    public IExternalOffsetDriver ExternalOffsetDriver { get; private set; }

    /// <summary>
    /// The transaction service.
    /// </summary>
    public ITransactionService TransactionService { get; private set; }

    /// <summary>
    /// Static and internal, so code in the same assembly can run the deletion without a command
    /// instance. Both the driver and the transaction service must be non-null; a null connection
    /// command skips the connection step.
    /// </summary>
    internal static void InternalExecute([NotNull] IExternalOffsetDriver externalOffsetDriver, [NotNull]ITransactionService transactionService, IDeleteExternalOffsetDriverConnection deleteConnectionCommand)
    {
      if (externalOffsetDriver == null)
      {
        throw new ArgumentNullException("externalOffsetDriver");
      }

      if (transactionService == null)
      {
        throw new ArgumentNullException("transactionService");
      }

      if (deleteConnectionCommand != null)
      {
        foreach (var connection in externalOffsetDriver.GetConnections<IExternalOffsetDriverConnection>())
        {
          if (connection.Source != null)
          {
            // The source is cast with "as", so a source that is not an IFrameReference reaches the
            // command as null.
            deleteConnectionCommand.Execute(connection.Source as IFrameReference, externalOffsetDriver);
          }
        }
      }

      using (var transaction = transactionService.GetTransaction("Delete ExternalOffsetDriver", true))
      {
        // now delete the ExternalOffsetDriver
        externalOffsetDriver.Remove();

        // If Remove throws, Commit is not reached and the transaction is only disposed.
        transaction.Commit();
      }
    }

    protected override void DoExecute()
    {
      // The connection delete command is looked up through the object store's ICommandProvider
      // service on every run.
      var deleteConnectionCommand = this.ObjectStore.GetService<ICommandProvider>().GetCommand<IDeleteExternalOffsetDriverConnection>();

      InternalExecute(this.ExternalOffsetDriver, this.TransactionService, deleteConnectionCommand);
    }
  }
}
