namespace BelneVel.Controls.Wizard.Contracts
{

    /// <summary>
    /// Provides a more a less abstract interface to a <see cref="SideBarWizard"/>
    /// </summary>
    public interface ISideBarLayoutWizard : IWizard
    {
        /// <summary>
        /// Maximum width of the side bar; null leaves it unbounded.
        /// </summary>
        int? SideBarMaxWidth { get; }

        /// <summary>
        /// Minimum width of the side bar; null leaves it unbounded.
        /// </summary>
        int? SideBarMinWidth { get; }
    }
}
