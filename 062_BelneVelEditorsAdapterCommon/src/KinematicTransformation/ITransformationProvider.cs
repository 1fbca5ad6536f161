/*
 * Lists the available transformation descriptions and opens a disposable transformation session
 * for a file.
 */
using System.Collections.Generic;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
  public interface ITransformationProvider
  {
    IList<ITransformationDescription> GetTransformationDescriptions ();

    ITransformationSession CreateSession(string filePath);
  }
}
