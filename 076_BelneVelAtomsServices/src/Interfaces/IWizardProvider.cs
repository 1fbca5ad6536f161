namespace BelneVel.AtomsServices.Interfaces
{
    using System.Collections.Generic;

    using System.Windows.Forms;

    /// <summary>
    /// Defines a provider to get access to a wizard.
    /// </summary>
    public interface IWizardProvider
    {
        #region methods

        /// <summary>
        /// Shows the wizard in <see cref="DialogResult"/> mode.
        /// </summary>
        /// <param name="parameters">
        /// Optional wizard dependent parameters.
        /// </param>
        /// <returns>
        /// If <see cref="DialogResult.OK"/> the wizard was successfully executed.
        /// If <see cref="DialogResult.Cancel"/> the wizard was canceled.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        DialogResult ShowWizard(params object[] parameters);

        /// <summary>
        /// Unlike ShowWizard, this returns no DialogResult but a dictionary of results keyed by
        /// object; component and wizard select what runs.
        /// </summary>
        IDictionary<object, object> RunWizardSilent(string component, string wizard, params object[] parameters);

        #endregion
    }
}
