namespace BelneVel.Common.ApplicationServices.GlobalState {
  /// <summary>
  /// Interface type implemented by owners of certain states to allow the owners of changing the state's value 
  /// </summary>
  public interface IOwnedGlobalState {
    IGlobalState State { get; }

    /// <summary>
    /// The only setter, since IGlobalState.Value is get-only; writes go through the owner.
    /// </summary>
    void SetValue(object value);
  }
}
