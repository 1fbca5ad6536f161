/*
 * Opens the help stored in one directory. Execute publishes an executing message on the event
 * manager, asks GetHelpUrl for a target, and passes it to the help provider as a web page. If no
 * target is found, it logs a debug note instead, and it then publishes the executed message.
 * GetHelpUrl picks a language subfolder of HelpDirectoryPath through GetLanguageRootDirectory and
 * searches that folder's top level for the best help file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Landalia.Logging;
using TelveVo.UX.Shared;

namespace LanviTix.WoVIntegration.HelpIntegration
{
	/// <summary>
	/// An action item that opens a specific help directory
	/// </summary>
	/// <seealso cref="TelveVo.UX.Shared.ActionItem" />
	public partial class OpenHelpActionItem : ActionItem
	{
		private static readonly ILogger Logger = LoggerFactory.GetLogger<OpenProgramingHelp>();

		/// <summary>
		/// Gets ths path of the help directory
		/// </summary>
		internal string HelpDirectoryPath { get; private set; }

		/// <summary>
		///     Performs action custom action
		/// </summary>
		public override void Execute()
		{
			this.EventMng.Publish(new ActionItemExecutingMessage(this));

			var helpUri = GetHelpUrl();
			if (helpUri != null)
			{
				HelpProvider.Instance.OpenWebPage(helpUri.ToString());
			}
			else
			{
				Logger.Debug($"No help could be found at '{this.HelpDirectoryPath}'.");
			}

			// Published on both the found and the not-found path, so listeners get an executed
			// message after the executing one.
			this.EventMng.Publish(new ActionItemExecutedMessage(this));
		}

		private static string GetLanguageRootDirectory(string helpDirectoryPath, IEnumerable<string> languagesToCheck)
		{
			// Returns the first candidate subfolder that exists, in the order given, or null if
			// none of them does.
			return languagesToCheck
				.Select(language => Path.Combine(helpDirectoryPath, language))
				.FirstOrDefault(Directory.Exists);
		}

		/// <summary>
		/// Tries to determine the url to the help
		/// </summary>
		/// <returns>Uri or null if it could not be determined</returns>
		private Uri GetHelpUrl()
		{
			try
			{
				// Candidates are the current culture, the system culture, then en and de. For
				// example, current de and system en give de, en, en, de, which Distinct reduces to
				// de, en. If no folder exists, the null path makes the DirectoryInfo constructor
				// throw, and the catch below handles it.
				var rootDirectory = new DirectoryInfo(GetLanguageRootDirectory(this.HelpDirectoryPath, new List<string>
				{
					this.Localization.CurrentCultureInfo.TwoLetterISOLanguageName,
					this.Localization.SystemCulture.TwoLetterISOLanguageName,
					"en",
					"de",
				}.Distinct()));

				if (!rootDirectory.Exists)
				{
					return null;
				}

				// Patterns are tried in priority order and the first one with any match wins, so
				// index.html beats doc.html, which beats index_en.htm. Within one pattern, the
				// first file the file system enumerates is used.
				var helpLocation = rootDirectory.EnumerateFiles("index.htm*", SearchOption.TopDirectoryOnly).FirstOrDefault() ??
				                   rootDirectory.EnumerateFiles("doc*.htm*", SearchOption.TopDirectoryOnly).FirstOrDefault() ??
				                   rootDirectory.EnumerateFiles("index*.htm*", SearchOption.TopDirectoryOnly).FirstOrDefault() ??
				                   rootDirectory.EnumerateFiles("*.htm*", SearchOption.TopDirectoryOnly).FirstOrDefault() ??
				                   rootDirectory.EnumerateFiles("*.md", SearchOption.TopDirectoryOnly).FirstOrDefault() ??
				                   rootDirectory.EnumerateFiles("*.pdf", SearchOption.TopDirectoryOnly).FirstOrDefault() ??
				                   rootDirectory.EnumerateFiles("*.chm", SearchOption.TopDirectoryOnly).FirstOrDefault();

				// With no matching file, the folder itself is returned so that it can still be
				// opened.
				return helpLocation != null
					? new Uri(helpLocation.FullName, UriKind.RelativeOrAbsolute)
					: new Uri(rootDirectory.FullName, UriKind.RelativeOrAbsolute);
			}
			catch (Exception e)
			{
				Logger.Error("Error attempting to compute help uri.", e);
				return null;
			}
		}
	}
}
