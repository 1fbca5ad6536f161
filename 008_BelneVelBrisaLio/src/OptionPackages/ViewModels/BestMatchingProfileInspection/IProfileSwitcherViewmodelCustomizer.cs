namespace BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection
{
    public interface IProfileSwitcherViewmodelCustomizer
    {
        /// <summary>
        /// Applies adjustments to an existing IProfileSwitcherViewModel instance that is passed in.
        /// </summary>
        void PrepareViewModel(IProfileSwitcherViewModel viewModel);
    }
}
