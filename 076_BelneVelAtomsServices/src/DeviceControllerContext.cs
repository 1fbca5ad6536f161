using System;

using Syritia.UIFramework;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices
{
  /// <summary>
  /// The <see cref="DeviceControllerContext"/> provides a singleton instance of the currently connected device controller.
  /// </summary>
  public class DeviceControllerContext : IDeviceControllerContext
  {
    /// <summary>
    /// The name of the device controller context.
    /// </summary>
    public const string DeviceControllerContextName = "BelneVel.DeviceControllerContext";

    /// <summary>
    /// The inner context that holds the current IDeviceController value; this class only reflects
    /// and forwards its changes.
    /// </summary>
    private const string ActiveDeviceControllerContextName = "BelneVel.ActiveDeviceController";

    private readonly IContext activeDeviceControllerContext;

    /// <summary>
    /// Private so that instances are only created through GetContext, which keeps one instance per
    /// UI framework context.
    /// </summary>
    private DeviceControllerContext(IContext activeDeviceControllerContext)
    {
      this.activeDeviceControllerContext = activeDeviceControllerContext;
      this.activeDeviceControllerContext.ValueChanged += OnActiveDeviceControllerChanged;
      // Takes the value present at creation, because ValueChanged only reports later changes.
      ActiveDeviceController = activeDeviceControllerContext.Value as IDeviceController;
    }

    /// <summary>
    /// Gets fired whenever the currently active <see cref="IDeviceController"/> has been changed.
    /// </summary>
    public event EventHandler ActiveDeviceControllerChanged;

    /// <summary>
    /// Gets fired whenever the currently active <see cref="IDeviceController"/> is about to be changed.
    /// </summary>
    public event EventHandler BeforeActiveDeviceControllerChanged;

    /// <summary>
    /// Gets the currently active <see cref="IDeviceController"/>. Can be <code>null</code> if there
    /// is no currently active device controller.
    /// </summary>
    public IDeviceController ActiveDeviceController { get; private set; }

    /// <summary>
    /// Gets the <see cref="IDeviceControllerContext"/> instance that is registered as value of the context
    /// with the specified name in the specified <see cref="IUIFramework2"/> instance. If there is no such instance
    /// yet, a new instance will be created and registered as value of the context.
    /// </summary>
    /// <param name="uiFramework">The <see cref="IUIFramework2"/> to resolve <see cref="IContext"/> parameters and
    /// register a new <see cref="IDeviceControllerContext"/> instance in.</param>
    /// <returns>A <see cref="IDeviceControllerContext"/> instance that is registered as value of the context with the
    /// specified name.</returns>
    public static IDeviceControllerContext GetContext(IUIFramework2 uiFramework)
    {
      // The instance is stored as the value of the named context, so every caller on the same
      // framework shares it.
      var context = uiFramework.GetContext(DeviceControllerContextName);
      if (context.Value == null)
      {
        context.Value = new DeviceControllerContext(uiFramework.GetContext(ActiveDeviceControllerContextName));
      }
      
      return (IDeviceControllerContext)context.Value;
    }

    /// <summary>
    /// Order matters. Before handlers still see the old ActiveDeviceController, and after handlers
    /// see the new one. A value that is not an IDeviceController becomes null.
    /// </summary>
    private void OnActiveDeviceControllerChanged(object sender, ContextValueChangedEventArgs e)
    {
      BeforeActiveDeviceControllerChanged?.Invoke(this, e);
      ActiveDeviceController = activeDeviceControllerContext.Value as IDeviceController;
      ActiveDeviceControllerChanged?.Invoke(this, e);
    }

    #region IDisposable Members

    /// <inheritdoc/>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes the <see cref="DeviceControllerContext"/> instance and stops listening to changes of the
    /// active device controller context.
    /// </summary>
    /// <param name="disposing">Whether executed from a <see cref="Dispose()"/> call or not.</param>
    protected virtual void Dispose(bool disposing)
    {
      // Unsubscribes no matter what the disposing argument is; otherwise the inner context would
      // keep this instance reachable.
      this.activeDeviceControllerContext.ValueChanged -= this.OnActiveDeviceControllerChanged;
    }

    #endregion
  }
}
