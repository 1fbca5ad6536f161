/*
 * Wraps a KRL teach context and builds model variables over the module's model lazily, opening a
 * transaction the first time they are requested. Module variables are derived from those model
 * variables, and only when the module has a DAT file. Callers commit through CommitChanges and
 * must dispose the context, which disposes the transaction before the model variables.
 */
namespace LanviTix.Programming.Statements.Commands.Krl {
  using LanviTix.ProgrammingCore;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.DataModel;
  using TelveVo.Create3D;

  internal class KrlStatementCreationContext : IKrlStatementCreationContext, System.IDisposable {
    private readonly IKrlTeachContext teachContext;

    ModelVariables modelVariables;
    ITransaction transaction;
    IModuleVariables moduleVariables;
    bool disposed;

    public KrlStatementCreationContext(IKrlTeachContext teachContext) {
      this.teachContext = teachContext;
    }

    public IKrlModule Module { get { return this.teachContext.KrlModule; } }

    public IRobotController RobotController { get { return this.teachContext.RobotController; } }

    public bool HasDatFile { get { return this.Module.HasDatFile(); } }

    public IModelVariables ModelVariables {
      get {
        if (this.modelVariables == null) {
          this.modelVariables = new ModelVariables(this.Module.Model);
          // The transaction is opened only here, so CommitChanges does nothing if ModelVariables
          // was never read.
          this.transaction = this.modelVariables.CreateTransaction();
        }

        return this.modelVariables;
      }
    }

    public IModuleVariables ModuleVariables {
      get {
        // Stays null when the module has no DAT file; reading it otherwise also creates the model
        // variables and their transaction.
        if (this.moduleVariables == null && this.HasDatFile) {
          this.moduleVariables = this.ModelVariables.GetModuleVariables(this.Module);
        }

        return this.moduleVariables;
      }
    }

    public IKrlStatement SelectedStatement { get { return this.teachContext.GetSelectedStatement(); } }

    public void Dispose() {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    public void CommitChanges() {
      this.transaction?.Commit();
    }

    /// <summary>
    /// Repeated calls do nothing after the first, because the disposed flag is checked before
    /// anything is released.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      if (!this.disposed && disposing) {
        this.transaction?.Dispose();
        this.modelVariables?.Dispose();
      }

      this.disposed = true;
    }
  }
}
