/*
 * Minimal IComponent for test mocks: Dispose does nothing, so Disposed fires only when a test
 * calls InvokeDisposed.
 */
using System;
using System.ComponentModel;

namespace BelneVel.AFApplicationCore.UnitTesting.Mocks
{
  public class ComponentBase : IComponent
  {
    public event EventHandler Disposed;

    public ISite Site { get; set; }

    public void Dispose()
    {
    }

    public void InvokeDisposed(EventArgs e)
    {
      Disposed?.Invoke(this, e);
    }
  }
}
