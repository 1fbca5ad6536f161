/*
 * Disposable container whose only member beyond Dispose is a header string.
 */
namespace BelneVel.ToolBaseManagement.ViewModel
{
  using System;

  public interface IToolBaseObjectsContainer : IDisposable
  {
    string Header { get; }
  }
}
