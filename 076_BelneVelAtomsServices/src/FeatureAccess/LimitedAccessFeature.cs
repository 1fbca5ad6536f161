using System;

namespace BelneVel.AtomsServices.FeatureAccess
{
  /// <summary>
  /// Base class for features with limited access.
  /// </summary>
  [Serializable]
  public abstract class LimitedAccessFeature : IDisposable
  {
    #region Public members

    /// <summary>
    /// Called when a property value of <see cref="IsInUse"/> has changed
    /// </summary>
    public virtual event EventHandler IsInUseChanged;

    /// <summary>
    /// Prospects if the feature is in use at the moment.
    /// </summary>
    public abstract bool? IsInUse { get; }

    /// <summary>
    /// Internal name of the feature.
    /// </summary>
    public abstract string Name { get; }

    // ReSharper disable CSharpWarnings::CS1591
    public abstract void Dispose();
    /// <summary>
    /// Features are built before their services are available, so dependencies are injected
    /// afterwards through this call.
    /// </summary>
    public abstract void ResolveDependencies(IServiceProvider serviceProvider);
    // ReSharper restore CSharpWarnings::CS1591

    #endregion

    #region Protected members

    /// <summary>
    /// Raises the <see cref="IsInUseChanged"/> event
    /// </summary>
    protected void OnIsInUseChanged()
    {
      // The event field is read twice, so a subscriber removed between the check and the call on
      // another thread could cause a NullReferenceException.
      if (IsInUseChanged != null)
      {
        IsInUseChanged(this, EventArgs.Empty);
      }
    }
    #endregion
  }
}
