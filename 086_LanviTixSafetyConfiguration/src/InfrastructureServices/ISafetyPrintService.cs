namespace LanviTix.SafetyConfiguration.InfrastructureServices {
    public interface ISafetyPrintService {
        /// <summary>
        /// A null result is possible alongside true and false, and the dialog is shown for one
        /// controller.
        /// </summary>
        bool? ShowPrintDialog(string controllerId);
    }
}
