using System;

namespace BelneVel.Common.ApplicationServices.Injection {
  /// <summary>
  /// Application service interface used for component injection and instance fabrication done by the central view model provider.
  /// </summary>
  public interface IImplementationProvider {
    /// <summary>
    /// Creates an instance of the type referenced in the manifest where the manifest contains additional information as
    /// to how to locate the implementation and how the instance is being shared.
    /// </summary>
    /// <param name="requester">The requester object (or other user supplied informaion)</param>
    /// <param name="type">The type to search a specification for</param>
    /// <param name="parameters">Optional parameters used to inject into the object constructor</param>
    /// <returns>An instance of the specified type that is suitable for further interaction</returns>
    object CreateInstance(object requester, Type type, params object[] parameters);
  }
}
