/*
 * Exported as IUserText, this forwards config-string reads, writes and refreshes to a
 * WorkVisualUserText. The wrapper is built from the atoms service and message logs of the optional
 * component framework. When no framework is imported, the wrapper stays null and each of the four
 * config methods throws NotSupportedException. Config change notifications from the wrapper are
 * re-raised with this instance as sender.
 */
using System;
using System.ComponentModel.Composition;

using BelneVel.KRCModel.Language;

using BelneVel.AtomsServicesInterfaces;
using BelneVel.Common.Technology.Core;
using BelneVel.Technology;

using Syritia.Components;

namespace LanviTix.TechnologyManager.Ilf
{
    /// <summary>
    /// Defines a mechanism to access user text.
    /// The methods throw a <see cref="NotSupportedException"/> when no component framework is available.
    /// </summary>
    [Export(typeof(IUserText))]
    public class SimUserText : IUserText
    {
        /// <summary>
        /// Null exactly when no component framework was imported. Every config method checks this
        /// field before forwarding.
        /// </summary>
        private readonly WorkVisualUserText wovUserText;

        [ImportingConstructor]
        public SimUserText([Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework)
        {
            // AllowDefault makes the import null when nothing exports the framework. In that case
            // neither the wrapper nor the event subscription exists, so ConfigChanged never fires.
            if (componentFramework != null)
            {
                wovUserText = new WorkVisualUserText(componentFramework.GetService<IAtomsServices>(), componentFramework.GetService<IMessageLogs2>());
                wovUserText.ConfigChanged += OnConfigChanged;
            }
        }

        /// <inheritdoc />
        public event ConfigChangedEventHandler ConfigChanged;

        /// <inheritdoc />
        public string GetConfigString(string module, string key)
        {
            if (wovUserText == null)
            {
                throw new NotSupportedException("Config strings are not supported in this environment.");
            }

            return wovUserText.GetConfigString(module, key);
        }

        /// <inheritdoc />
        public string GetConfigString(bool ignorUnkownKey, string module, string key)
        {
            if (wovUserText == null)
            {
                throw new NotSupportedException("Config strings are not supported in this environment.");
            }

            // The flag for unknown keys is passed through unchanged. Its handling is left to the
            // wrapper.
            return wovUserText.GetConfigString(ignorUnkownKey, module, key);
        }

        /// <inheritdoc />
        public bool RefreshConfDB()
        {
            if (wovUserText == null)
            {
                throw new NotSupportedException("Config strings are not supported in this environment.");
            }

            return wovUserText.RefreshConfDB();
        }

        /// <inheritdoc />
        public bool SetConfigString(string text, string module, string key)
        {
            if (wovUserText == null)
            {
                throw new NotSupportedException("Config strings are not supported in this environment.");
            }

            return wovUserText.SetConfigString(text, module, key);
        }

        /// <summary>
        /// Uses this instance as sender so subscribers see the IUserText they hold, not the
        /// wrapper.
        /// </summary>
        private void OnConfigChanged(object sender, EventArgs e)
        {
            ConfigChanged?.Invoke(this, e);
        }
    }
}
