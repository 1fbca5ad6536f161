/*
 * Runs a subclass's Initialize once the behavior is finalized on a valid node whose component is
 * also valid, capturing that node and component first so Initialize can use them. OnInvalidate
 * later runs Invalidate and clears the flag, so a following finalize initializes again. Failures
 * in either step are logged with the concrete type name and rethrown.
 */
namespace LanviTix.RoboTeam.Behaviors
{
  using System;
  using Landalia.Logging;
  using LanviTix.ProgrammingCore.Statements;
  using TelveVo.Create3D;

  public abstract class NetworkBehaviorBase : CustomBehaviorBase
  {
    protected readonly ILogger Logger = LoggerFactory.GetLogger<NetworkBehaviorBase>();

    protected bool IsInitialized { get; private set; }

    protected ISimComponent CurrentComponent { get; private set; }

    protected ISimNode CurrentNode { get; private set; }

    public override void OnFinalize()
    {
      // Finalizing again while already initialized does nothing, so Initialize runs at most once
      // between invalidations.
      if (this.Node == null || !this.Node.IsValid || this.IsInitialized
          || !this.Node.Component.IsValid)
        return;

      this.CurrentComponent = this.Node.Component;
      this.CurrentNode = this.Node;

      try
      {
        this.Initialize();
      }
      catch (Exception ex)
      {
        this.Logger.Error("Error initializing " + this.GetType().Name + ".", ex);
        throw;
      }

      // Set only after Initialize returns, so a throwing Initialize leaves the flag false and the
      // next OnFinalize retries.
      this.IsInitialized = true;
    }

    /// <summary>
    /// An existing property of that name is returned as is; only a newly created one gets the
    /// default value, order -1 and visibility.
    /// </summary>
    protected static IProperty EnsureProperty<T>(
      IPropertyContainer owner,
      string name,
      T defaultValue,
      PropertyConstraintType constraintType)
    {
      var property = owner.GetProperty(name);
      if (property != null)
        return property;

      property = owner.CreateProperty(typeof(T), constraintType, name)
        .SetRebuildBehaviour(false);
      property.Order = -1;
      property.Value = defaultValue;
      property.IsVisible = true;

      return property;
    }

    protected override void OnInvalidate()
    {
      if (!this.IsInitialized)
        return;

      try
      {
        this.Invalidate();
      }
      catch (Exception ex)
      {
        this.Logger.Error("Error invalidate " + this.GetType().Name + ".", ex);
        throw;
      }

      // Cleared only after Invalidate succeeds; if it throws, the behavior stays initialized.
      this.IsInitialized = false;
    }

    protected abstract void Initialize();

    protected abstract void Invalidate();
  }
}
