using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Syritia.Components;
using Syritia.Components.Design;
using JetBrains.Annotations;
using BelneVel.Common.ApplicationServices.ProcessStarter;
using BelneVel.Common.ApplicationServices.ProcessStarter.Implementation;
using BelneVel.Common.ResourceAccess;
using BelneVel.Vrp.Base;
using BelneVel.Vrp.Interfaces;
using BelneVel.Vrp.CommandInfo.HelpStarter.Commands;

namespace BelneVel.Vrp.CommandInfo.HelpStarter
{
    /// <summary>
    /// Represents the <see cref="IHelpStarter"/> interface implementation.
    /// </summary>
    [SyritiaComponentService(typeof(IHelpStarter))]
    public class HelpStarterImpl : SyritiaComponent, IHelpStarter
    {
        /// <summary>
        /// Set only after a successful association lookup, so a found reader is cached while a
        /// missing one is looked up again on every access.
        /// </summary>
        private bool isPdfReaderRegisterdReviewedOnce;

        /// <summary>
        /// Meaningful only once the lookup has succeeded.
        /// </summary>
        private bool isPdfReaderRegisterd;

        private IResourceAccessor resolver;

        public override IEnumerable Commands
        { 
            get { return new Command[] { new StartHelpCommand(this) }; }
        }

        /// <summary>
        /// Disabled for a null, empty or non-existent directory; StartHelp itself does not check
        /// this, so it relies on the command state.
        /// </summary>
        internal CommandStates GetHelpStarterCommandState(string helpFileDirectory)
        {
            if (string.IsNullOrEmpty(helpFileDirectory) || !Directory.Exists(helpFileDirectory))
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Gets a value indicating whether a suitable PDF reader 
        /// is registered to edit .pdf files.
        /// </summary>
        public bool IsPdfReaderRegistered
        {
            get
            {
                if (!isPdfReaderRegisterdReviewedOnce)
                {
                    // Any non-empty friendly application name for .pdf counts as a registered
                    // reader.
                    isPdfReaderRegisterd = !String.IsNullOrEmpty(GetAssociatedApp(".pdf"));
                }

                return isPdfReaderRegisterd;
            }
        }

        /// <summary>
        /// Starts a PDF reader application to open the 
        /// help file that matches the current culture from
        /// the provided directory.
        /// </summary>
        /// <param name="helpFileDirectory">
        /// The path of the directory with PDF help files.
        /// </param>
        public void StartHelp(string helpFileDirectory)
        {
            // The reader is checked before searching, so the user sees this message even when a
            // matching file exists.
            if (!IsPdfReaderRegistered)
            {
                MessageBox.Show(GetLocalizedMessage("NoPDFReader"));
                return;
            }

            // search for a document with the current UI culture
            var fileToOpen = Directory.GetFiles(helpFileDirectory, "*.pdf").FirstOrDefault(fp => fp.Contains("_" +
                    CultureSwitch.CurrentCulture.TwoLetterISOLanguageName));

            // A file matches when its full path contains "_" plus the two-letter UI language, e.g.
            // "_de" for German; the first match in file system order wins. No match yields null
            // and this message.
            if (string.IsNullOrEmpty(fileToOpen))
            {
                MessageBox.Show(GetLocalizedMessage("NoPDFForCurrentLanguage"));
                return;
            }

            // Hands the matched PDF path to the process starter.
            var starter = new ProcessStarterImpl();
            starter.StartProcess(fileToOpen);
        }

        [NotNull]
        private IResourceAccessor Resolver
        {
            // Created on first use; Dispose only releases it if it was built.
            get { return resolver ?? (resolver = new FrameworkResourceAccessor(this, "VrpApplication")); }
        }

        /// <summary>
        /// The accessor is released regardless of the disposing flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (resolver != null)
            {
                (resolver as FrameworkResourceAccessor)?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Obtains the executable code of an application associated 
        /// with the specified file extension.
        /// </summary>
        /// <param name="doctype">
        /// The extension of the file to get executable code for. 
        /// Cannot be <c>null</c> or empty.
        /// </param>
        /// <returns>
        /// The path to the executable code of the application.
        /// </returns>
        [NotNull]
        private string GetAssociatedApp([NotNull] string doctype)
        {
            // A null output buffer asks only for the required length. 1 is S_FALSE, the result
            // AssocQueryString gives when it has returned just that length; any other result, e.g.
            // no association, counts as no reader.
            uint pcchOut = 0;
            const uint HResultSuccess = 1; 

            // get the number of characters that make up
            //the string stored under the first registry key
            if (Win32API.AssocQueryString(
                    Win32API.AssocF.Verify, 
                    Win32API.AssocStr.FriendlyAppName,
                    doctype,
                    null,
                    null,
                    ref pcchOut) != HResultSuccess)
            {
                return string.Empty;
            }

            // get the string that is stored under the
            // HKEY_CLASSES_ROOT\doctype
            var pszOut = new StringBuilder((int)pcchOut);

            Win32API.AssocQueryString(
                Win32API.AssocF.Verify, 
                Win32API.AssocStr.FriendlyAppName, 
                doctype,
                null, 
                pszOut, 
                ref pcchOut);
            // Reached only after a successful length query, so a failed lookup is repeated next
            // time.
            isPdfReaderRegisterdReviewedOnce = true;
            return pszOut.ToString();
        }

        /// <summary>
        /// A null key gives an empty message instead of a resource lookup.
        /// </summary>
        [NotNull]
        private string GetLocalizedMessage([CanBeNull] string messageResourceKey)
        {
            if (messageResourceKey == null)
            {
                return string.Empty;
            }

            return Resolver.GetString(this, messageResourceKey);
        }
    }
}
