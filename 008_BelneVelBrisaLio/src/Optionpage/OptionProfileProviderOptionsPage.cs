/*
 * Hosts the repository options view in an options page. ProvideControl resolves the view model
 * factory from the page's services, throwing if it is missing, and binds a new view model as the
 * view's DataContext. SaveConfiguration forwards to that view model, so it relies on
 * ProvideControl having run first.
 */
using JetBrains.Annotations;
using BelneVel.WorkVisualCommonUI.OptionsPage;

namespace BelneVel.BrisaLio.Optionpage
{
    [UsedImplicitly]
    public class OptionProfileProviderOptionsPage : OptionsPage
    {
        private IOptionProfileOptionsViewModel optionsProfileViewModel;

        protected override System.Windows.FrameworkElement ProvideControl()
        {
            IOptionProfileOptionsPageViewModelFactory factory = GetService(typeof(IOptionProfileOptionsPageViewModelFactory))
                                                                    as IOptionProfileOptionsPageViewModelFactory;

            if (factory == null)
            {
                throw new Syritia.Components.ServiceNotFoundException(typeof(IOptionProfileOptionsPageViewModelFactory).FullName);
            }

            optionsProfileViewModel = factory.Create();

            return new OptionProfileOptionsPage {DataContext = optionsProfileViewModel};
        }

        protected override void SaveConfiguration()
        {
            optionsProfileViewModel.SaveConfigurationAndCredentials();
        }
    }
}
