/*
 * Contract for a disposable runner that executes motion between two position statements and raises
 * events when a statement is reached, for swept volume and on finish.
 */
using System;
using TelveVo.Create3D;

namespace LanviTix.StoppingDistance.Service
{
  public interface ISilentExecutor : IDisposable
  {
    event EventHandler<EventArgs> OnFinished;

    event EventHandler<StatementExecutedEventArgs> PositionStatementReached;

    event EventHandler<SweptVolumeEventArgs> OnSweptVolume;

    void Execute(IPositionStatement positionStart, IPositionStatement positionEnd);
  }
}
