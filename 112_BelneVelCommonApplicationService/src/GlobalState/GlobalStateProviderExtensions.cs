namespace BelneVel.Common.ApplicationServices.GlobalState {
  public static class GlobalStateProviderExtensions {
    /// <summary>
    /// The state of that name; an unknown name throws.
    /// </summary>
    public static IGlobalState GetState(this IGlobalStateProvider provider, string name) {
      return provider.GetState(name, true);
    }
  }
}
