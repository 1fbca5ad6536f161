using LanviTix.WelcomeWindow.Configuration;
using LanviTix.WelcomeWindow.Icons;
using LanviTix.WelcomeWindow.Properties;
using LanviTix.WelcomeWindow.Utils;
using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Threading.Tasks;
using TelveVo.Create3D;
using TelveVo.UX.Shared;



namespace LanviTix.WelcomeWindow.Commands
{
	/// <summary>
	/// Exported through MEF as an action item; the constructor records the created object in
	/// Instance so the static disable helpers can reach it.
	/// </summary>
	[Export(typeof(IActionItem))]
	public class OpenWelcomeWindowCommand : ActionItem
	{
		/// <summary>
		/// Instance of this class.
		/// </summary>
		public static OpenWelcomeWindowCommand Instance { get; private set; }



		/// <summary>
		/// Used to determine whether the command's action can be executed.
		/// </summary>
		private bool _canExecute = true;

		/// <summary>
		/// Instance of the configuration manager of the Welcome Window plugin.
		/// </summary>
		private readonly ConfigurationManager _configurationManager;



		/// <summary>
		/// Initializes a new instance of the <see cref="OpenWelcomeWindowCommand"/>.
		/// </summary>
		/// <param name="applicationSettingService">Instance of <see cref="IApplicationSettingService"/>.</param>
		[ImportingConstructor]
		public OpenWelcomeWindowCommand([Import] IApplicationSettingService applicationSettingService) :
			base(Constants.OpenWelcomeWindowCommandId,
				Resources.OpenWelcomeWindowCommandText,
				IconNames.OpenWelcomeWindowCommandIcon,
				null,
				"BigButtonTool",
				true,
				true)
		{
			_configurationManager = ConfigurationManager.GetInstance(applicationSettingService);

			// Limits the command to the Author context.
			ContextFilter = "Author";

			canExecute = CanExecuteInternal;

			Instance = this;
		}



		/// <summary>
		/// Checks whether the given URL can be reached and if so, the command will be disabled. It is also possible to enter the URL to the configuration file of the plugin.
		/// </summary>
		/// <param name="uri">URL to the website.</param>
		/// <param name="timeout">Timeout in milliseconds.</param>
		public static void CheckDisableActionItemAsync(string uri, double timeout)
		{
			// Runs on a pool thread so the caller never blocks on the website check; the task is
			// discarded and any failure stays inside it.
			_ = Task.Run(() =>
			{
				try
				{
					HtmlHelper.CheckWebsiteAsync(uri, TimeSpan.FromMilliseconds(timeout)).ContinueWith((result) =>
					{
						// Only a Forbidden answer disables the command; any other status, a
						// timeout or an exception leaves it enabled.
						if (result.Result != HttpStatusCode.Forbidden)
						{
							return;
						}

						DisableActionItem();
					}).Wait();
				}
				catch (Exception)
				{
					// If an error occured, the command will not be disabled.
				}
			});
		}

		/// <summary>
		/// Disables the action item, e.g. if the web layout is blocked for some reason.
		/// </summary>
		public static void DisableActionItem()
		{
			// Throws if called before the constructor has set Instance.
			Instance.SetCanExecute(false);
		}

		/// <summary>
		/// Sets the value whether the command can be executed or not.
		/// </summary>
		/// <param name="value">The new value whether the command can be executed or not.</param>
		public void SetCanExecute(bool value)
		{
			// Skips EvaluateCanExecute when the state is unchanged, so repeated disable calls do
			// not raise extra re-evaluations.
			if (_canExecute == value)
			{
				return;
			}

			_canExecute = value;
			EvaluateCanExecute();
		}

		/// <summary>
		/// Check if the command can be executed.
		/// </summary>
		/// <returns><see langword="true"/> if the command can be executed; otherwise <see langword="false"/>.</returns>
		public bool CanExecuteInternal()
		{
			return _canExecute;
		}

		/// <summary>
		/// The method to be executed if the command is selected.
		/// </summary>
		/// <returns>Sets the locale and opens the Welcome Window.</returns>
		public override async void Execute()
		{
			// Each run creates a new executor starting from the Closed layout status.
			await new WelcomeWindowExecutor(_configurationManager, LayoutLoadingStatus.Closed).OpenWelcomeWindow().ConfigureAwait(false);
		}
	}
}
