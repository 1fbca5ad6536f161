namespace BelneVel.Vrp.Interfaces
{
    /// <summary>
    /// Because the window is modal, ShowLicenses returns only after the user closes it.
    /// </summary>
    public interface ILicensesProvider
    {
        /// <summary>
        /// This method search in <paramref name="licenseFileDirectory" /> for the licenses csv file
        /// and display it in a modal window
        /// </summary>
        /// <param name="licenseFileDirectory">The directory contains the licenses file</param>
        void ShowLicenses(string licenseFileDirectory);
    }
}
