/*
 * Keeps the list of saved connection descriptions, loaded from persistence on first use, and turns
 * the one flagged LastActive into a live target through the factory. Adding a connection moves the
 * LastActive flag to it, saves the list, drops the cached target and rebuilds it, then raises
 * ActiveConnectionChanged. While a target is cached, the manager listens to its ConnectionChanged
 * event and swaps the stored description for the target's current one before saving again.
 */
namespace BelneVel.WorkOnline.Connections
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using JetBrains.Annotations;

  using BelneVel.WorkOnline.Contracts;

  /// <summary>
  /// Connection manager is a helper to retrieve the current active connection and manage
  /// connections.
  /// </summary>
  /// <seealso>IConnectionManager</seealso>
  public class ConnectionManager : IConnectionManager
  {
    private readonly IConnectionPersistence persistence;
    private readonly IConnetionTargetFactory targetFactory;
    /// <summary>
    /// Holds the target built for activeConnectionDescription; assigned only through the
    /// ActiveConnectionTarget setter so event wiring follows it.
    /// </summary>
    private IConnectionTarget activeConnectionTarget;
    private ConnectionDescription activeConnectionDescription;
    private IList<ConnectionDescription> connections;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionManager"/> class.
    /// </summary>
    /// <param name="targetFactory">The target factory.</param>
    /// <param name="persistence">The persistence.</param>
    public ConnectionManager(
      [NotNull] IConnetionTargetFactory targetFactory,
      [NotNull] IConnectionPersistence persistence)
    {
      this.targetFactory = targetFactory ?? throw new ArgumentNullException(nameof(targetFactory));
      this.persistence = persistence ?? throw new ArgumentNullException(nameof(persistence));
    }

    /// <summary>
    /// Occurs when [active connection changed].
    /// </summary>
    public event EventHandler ActiveConnectionChanged;

    /// <summary>Gets all known conneciotns.</summary>
    /// <returns>
    /// An array of <see cref="BelneVel.WorkOnline.Contracts.ConnectionDescription" /> items.
    /// </returns>
    public IEnumerable<ConnectionDescription> GetAvailableConnections()
    {
      return this.Connections;
    }

    public IConnectionTarget GetActiveConnectionTarget()
    {
      if (this.ActiveConnectionTarget == null)
      {
        // If several entries carry LastActive the first wins; if none does, null is returned and
        // the lookup is retried on the next call.
        this.activeConnectionDescription = this.Connections.FirstOrDefault(d => d.LastActive);
        if (this.activeConnectionDescription != null)
        {
          this.ActiveConnectionTarget = this.targetFactory.CreateTarget(this.activeConnectionDescription);
        }
      }

      return this.ActiveConnectionTarget;
    }

    public IConnectionTarget AddConnectionTarget(ConnectionDescription connectionDescription)
    {
      var foundConnection = false;
      foreach (var existingConnection in this.Connections)
      {
        // A match needs both Type and ConnectionString equal; every other entry loses its
        // LastActive flag.
        if (existingConnection.Type == connectionDescription.Type && existingConnection.ConnectionString == connectionDescription.ConnectionString)
        {
          foundConnection = true;
          existingConnection.LastActive = true;
        }
        else
        {
          existingConnection.LastActive = false;
        }
      }
      // The caller's own description object is flagged and stored, not a copy.
      if (!foundConnection)
      {
        connectionDescription.LastActive = true;
        this.Connections.Add(connectionDescription);
      }

      this.persistence.Save(this.Connections);
      // Clearing through the setter unhooks the old target and forces GetActiveConnectionTarget to
      // rebuild from the updated flags.
      this.ActiveConnectionTarget = null;
      var result = this.GetActiveConnectionTarget();
      this.OnActiveConnectionChanged();
      return result;
    }

    private IList<ConnectionDescription> Connections
    {
      get
      {
        // Loaded once; later changes live only in this list until Save is called.
        return this.connections ?? (this.connections = this.persistence.Load().ToList());
      }
    }

    #region Active Connection

    internal IConnectionTarget ActiveConnectionTarget
    {
      get
      {
        return this.activeConnectionTarget;
      }

      private set
      {
        // Unhooking before the swap stops the old target from calling back; AttachEvents ignores
        // null, so a first assignment or a clearing is fine.
        this.AttachEvents(this.activeConnectionTarget, false);
        this.activeConnectionTarget = value;
        this.AttachEvents(this.activeConnectionTarget, true);
      }
    }

    #endregion

    #region Event Handling

    private void AttachEvents(IConnectionTarget connectionTarget, bool attach)
    {
      if (connectionTarget == null)
      {
        return;
      }

      if (attach)
      {
        connectionTarget.ConnectionChanged += this.OnConnectionChanged;
      }
      else
      {
        connectionTarget.ConnectionChanged -= this.OnConnectionChanged;
      }
    }

    private void OnConnectionChanged(object sender, EventArgs e)
    {
      // Only when the current description is still in the list is it replaced by the target's
      // fresh one, flagged active and saved.
      if (this.Connections.Remove(this.activeConnectionDescription))
      {
        this.activeConnectionDescription = this.ActiveConnectionTarget.GetConnectionDescription();
        this.activeConnectionDescription.LastActive = true;
        this.Connections.Add(this.activeConnectionDescription);

        this.persistence.Save(this.Connections);
      }
    }

    protected virtual void OnActiveConnectionChanged()
    {
      this.ActiveConnectionChanged?.Invoke(this, EventArgs.Empty);
    }

    #endregion
  }
}
