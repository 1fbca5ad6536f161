/*
 * Starts the application, hands the work to a StartupManager and ends the process once that work
 * returns. OnStartup registers the unhandled-exception handler, creates the informations window
 * and passes it to StartupManager together with the three information providers and the
 * command-line arguments. Any exception that reaches the UI dispatcher is shown in an error box
 * built from the whole exception chain, and then the application shuts down.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Threading;
using BelneVel.AtomsServices.FileInfoProvider;
using BelneVel.CoreUtil.Misc;
using BelneVel.PriviVik.Components;
using BelneVel.PriviVik.Components.Afc;
using BelneVel.PriviVik.Components.Kop;
using AppResources = BelneVel.PriviVik.Resources.Resources;

namespace BelneVel.PriviVik
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App
	{
		/// <summary>
		/// The Wvs provider receives ObjectStoreProvider.GetObjectStore as a delegate, so it opens
		/// object stores through that method.
		/// </summary>
		private readonly List<IInformationProvider> informationProviders = new List<IInformationProvider>
		{
			(new AfcInformationProvider()),
			(new KopInformationProvider()),
			new WvsInformationProvider(ObjectStoreProvider.GetObjectStore)
		};

		private InformationsWindow informationsWindow;
		private StartupManager startupManager;


		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);
			// Registered before the window or the startup manager exists, so that exceptions
			// raised on the dispatcher from then on reach the handler.
			DispatcherUnhandledException += HandleUnhandledExceptions;
			informationsWindow = new InformationsWindow();
			startupManager = new StartupManager(informationsWindow, informationProviders);
			startupManager.Startup(e.Args);
			// The application ends as soon as Startup returns, so any window shown there must
			// finish its work inside that call.
			Shutdown();
		}

		/// <summary>
		/// Recurses down InnerException and separates each message with a blank line; for example,
		/// outer "A" with inner "B" gives "A", an empty line, then "B". A null exception gives an
		/// empty string.
		/// </summary>
		private static string GetExceptionMessage(Exception exception)
		{
			string errorMessage = string.Empty;
			if (exception != null)
			{
				errorMessage = exception.Message;
				if (exception.InnerException != null)
				{
					errorMessage += Environment.NewLine + Environment.NewLine + GetExceptionMessage(exception.InnerException);
				}
			}
			return errorMessage;
		}

		private void HandleUnhandledExceptions(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			// Marking the exception handled stops the default crash behaviour; the explicit
			// Shutdown below ends the application instead.
			e.Handled = true;
			string exceptionMessage = GetExceptionMessage(e.Exception);
			MessageBox.Show(string.Format(CultureInfo.InvariantCulture, AppResources.ExceptionHandlerMessageBoxText, Environment.NewLine + exceptionMessage + Environment.NewLine),
				AppResources.ExceptionHandlerMessageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Error);
			Shutdown();
		}
	}
}
