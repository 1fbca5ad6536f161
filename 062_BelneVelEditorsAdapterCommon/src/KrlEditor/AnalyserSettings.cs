using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using BelneVel.Krl2.Analysers;

namespace BelneVel.EditorsAdapter.Common.KrlEditor
{
    /// <summary>
    /// Implementation of the IAnalyserSettings
    /// </summary>
    public class AnalyserSettings : IAnalyserSettings
    {
        /// <summary>
        /// Configuration section that is read and written as a whole array of AnalyserSetting
        /// items.
        /// </summary>
        private const string SectionName = "BelneVel.AnalyserSettings";
        private readonly ISyritiaConfigurationService configurationService;
        /// <summary>
        /// Two-level lookup: analyser name, then message id, then the setting. ReadSection only
        /// adds or replaces entries and never removes any, so an entry dropped from the stored
        /// section stays until this instance is recreated.
        /// </summary>
        private readonly IDictionary<string, IDictionary<string, IAnalyserSetting>> settings =
            new Dictionary<string, IDictionary<string, IAnalyserSetting>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyserSettings" /> class.
        /// </summary>
        /// <param name="configurationService">The configuration service.</param>
        /// <exception cref="System.ArgumentNullException">configurationService</exception>
        public AnalyserSettings(ISyritiaConfigurationService configurationService)
        {
            if (null == configurationService)
            {
                throw new ArgumentNullException("configurationService");
            }

            this.configurationService = configurationService;

            // Subscribes before the first read, so a change raised while the section is being read
            // still triggers a reload.
            configurationService.Sections[SectionName].ConfigurationChanged += OnConfigurationChanged;
            this.ReadSection(configurationService);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyserSettings" /> class without a configuration service.
        /// </summary>
        public AnalyserSettings()
        {
        }

        /// <summary>
        /// Occurs when [settings changed].
        /// </summary>
        public event EventHandler SettingsChanged;

        /// <summary>
        /// Containses the specified analyser.
        /// </summary>
        /// <param name="analyser">The analyser.</param>
        /// <returns></returns>
        public bool Contains(string analyser)
        {
            // A null analyser name makes the dictionary throw ArgumentNullException.
            return settings.ContainsKey(analyser);
        }

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>
        /// The settings.
        /// </value>
        public IDictionary<string, IDictionary<string, IAnalyserSetting>> Settings
        {
            // Returns the live dictionary, not a copy; callers that change it change what Save
            // writes.
            get { return settings; }
        }

        /// <summary>
        /// Gets the <see cref="IAnalyserSetting"/> with the specified id.
        /// </summary>
        /// <value>
        /// The <see cref="IAnalyserSetting"/>.
        /// </value>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public IDictionary<string, IAnalyserSetting> this[string id]
        {
            // Throws KeyNotFoundException for an unknown analyser; call Contains first when the
            // name may be missing.
            get { return settings[id]; }
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public void Save()
        {
            // Flattens both levels into one array, the same shape that ReadSection expects back.
            var settingList = new List<AnalyserSetting>();

            foreach (IDictionary<string, IAnalyserSetting> dictionary in this.settings.Values)
            {
                foreach (IAnalyserSetting setting in dictionary.Values)
                {
                    // Every stored setting must be an AnalyserSetting, because this cast throws
                    // InvalidCastException for any other IAnalyserSetting implementation.
                    settingList.Add((AnalyserSetting)setting);
                }
            }

            AnalyserSetting[] settingsArray = settingList.ToArray();

            this.configurationService.WriteConfiguration(AnalyserSettings.SectionName, settingsArray);
        }

        /// <summary>
        /// Raises the <see cref="SettingsChanged"/> event.
        /// </summary>
        protected virtual void RaiseSettingsChanged()
        {
            // Copies the delegate first, so a handler removed on another thread between the null
            // check and the call cannot cause a NullReferenceException.
            var eh = SettingsChanged;
            if (null != eh)
            {
                eh(this, EventArgs.Empty);
            }
        }

        private void OnConfigurationChanged(object sender, SectionChangedEventArgs e)
        {
            // Reloads into the existing dictionaries before listeners are told, so handlers of
            // SettingsChanged already see the new values.
            this.ReadSection(configurationService);

            RaiseSettingsChanged();
        }

        private void ReadSection(ISyritiaConfigurationService cs)
        {
            // The "as" cast yields null when the section is missing or holds another type; in that
            // case nothing is loaded and no exception is thrown.
            var analyserSettings = cs.ReadConfiguration(AnalyserSettings.SectionName) as IAnalyserSetting[];
            
            if (null != analyserSettings)
            {
                foreach (var analyserSetting in analyserSettings)
                {
                    var analyser = analyserSetting.Analyser;

                    if (!this.settings.ContainsKey(analyser))
                    {
                        this.settings[analyser] = new Dictionary<string, IAnalyserSetting>();
                    }

                    var setting = this.settings[analyser];

                    // When an id repeats, the later item in the stored array wins, because both
                    // branches leave the current item as the entry for that id.
                    if (!setting.ContainsKey(analyserSetting.MessageId))
                    {
                        this.settings[analyser].Add(analyserSetting.MessageId, analyserSetting);
                    }
                    else
                    {
                        setting[analyserSetting.MessageId] = analyserSetting;
                    }
                }
            }
        }
    }
}
