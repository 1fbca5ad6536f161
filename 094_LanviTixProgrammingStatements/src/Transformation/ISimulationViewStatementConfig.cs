namespace LanviTix.Programming.Statements.Transformation {
  /// <summary>
  /// Configures the simulation view statement.
  /// </summary>
  public interface ISimulationViewStatementConfig {
    /// <summary>
    /// Determines whether a view expression is used instead of individual camera properties.
    /// </summary>
    /// <value><c>true</c> if predefined simulation views are used.</value>
    bool UsePredefinedView { get; }

    /// <summary>
    /// The view expression used if <see cref="UsePredefinedView"/> is <c>true</c>.
    /// </summary>
    string ViewExpression { get; }

    /// <summary>
    /// Determines whether the view shall be updated during simulation.
    /// </summary>
    bool Animate { get; }

    /// <summary>
    /// Determines whether statements are view related. If <c>false</c>, statements won't be highlighted when the simulation view is selected.
    /// </summary>
    bool MotionRelated { get; }

    /// <summary>
    /// Gets the camera position expression.
    /// </summary>
    string CameraPosition { get; }

    /// <summary>
    /// Gets the camera near plane expression.
    /// </summary>
    string CameraNearPlane { get; }

    /// <summary>
    /// Gets the camera far plane expression.
    /// </summary>
    string CameraFarPlane { get; }

    /// <summary>
    /// Gets the camera field of view expression.
    /// </summary>
    string CameraFieldOfViewY { get; }
  }
}
