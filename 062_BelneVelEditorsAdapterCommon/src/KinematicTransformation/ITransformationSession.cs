/*
 * Disposable transformation session that exposes an error message.
 */
using System;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
  public interface ITransformationSession : IDisposable
  {
    string ErrorMessage { get; }
  }
}
