/*
 * Answers yes or no on whether the profile switcher view should appear.
 */
namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
    public interface IProfileSwitcherViewAnalyzer
    {
        bool ViewShouldBeDisplayed();

    }
}
