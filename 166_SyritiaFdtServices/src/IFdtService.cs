namespace Syritia.Fdt.Services {
    /// <summary>
    /// The FDT tree's service to the context menu commands: selects a node in the solution view.
    /// </summary>
    public interface IFdtService {
        /// <summary>
        /// Selects <paramref name="selectedObject"/> (a project node) in the focused solution view.
        /// </summary>
        void SetSelectedObject(object selectedObject);
    }
}
