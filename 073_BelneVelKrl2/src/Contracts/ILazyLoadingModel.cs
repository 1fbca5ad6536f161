using System;

namespace BelneVel.Krl2.Contracts
{
  /// <summary>
  /// A model whose content may finish loading after the object is created.
  /// </summary>
  public interface ILazyLoadingModel
  {
    /// <summary>
    /// Check before reading Model, which may not be ready yet.
    /// </summary>
    bool IsLoaded { get; }

    KrlModel Model { get; }

    /// <summary>
    /// Gets the name of the model.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the path to the model.
    /// </summary>
    string Path { get; }

    /// <summary>
    /// Gets the krl module belonging to the provided file path.
    /// </summary>
    /// <param name="filePath">The path to the krl file.</param>
    /// <returns>An <see cref="IKrlModule" />.</returns>
    IKrlModule GetModule(string filePath);

    /// <summary>
    /// Gets the krl module belonging to the specified file.
    /// </summary>
    /// <param name="filePath">The path to the krl file.</param>
    /// <param name="ensureParsedModule">
    /// If true the file will be parsed even if it was already stored in the
    /// model.
    /// </param>
    /// <returns>An <see cref="IKrlModule" />.</returns>
    IKrlModule GetModule(string filePath, bool ensureParsedModule);

    /// <summary>
    /// The user state is handed back unchanged to the callback when loading completes.
    /// </summary>
    void RegisterLoadedCallback(Action<ILazyLoadingModel, object> loadedCallback, object userState = null);

    /// <summary>
    /// Raised when the model is released; holders should drop their references then.
    /// </summary>
    event EventHandler Disposed;
  }
}
