/*
 * Display record for one controller option with a fixed identifier, display name and version text.
 * Built from an IOptionDescription, it also keeps that description so the option can later be
 * deleted; ToString gives for example "Gripper, V1.2".
 */
using System;
using Caliburn.Micro;
using BelneVel.Atoms.Device;

namespace LanviTix.ObjectStoreMagic.OptionsHandling
{
    public class OptionInfo : PropertyChangedBase
    {
        #region Construction

        public OptionInfo(string identifier, string displayName, string version)
        {
            Identifier = identifier;
            DisplayName = displayName;
            Version = version;
        }

        /// <summary>
        /// The version shown is the description's MinVersion converted to a string.
        /// </summary>
        public OptionInfo(IOptionDescription fullOptionData)
            : this(fullOptionData.Identifier, fullOptionData.DisplayName, fullOptionData.MinVersion.ToString())
        {
            OptionDescription = fullOptionData;
        }

        #endregion

        #region Public members

        public string DisplayName { get; }

        public string Identifier { get; }

        /// <summary>
        /// Null when built with the string constructor; DeleteControllerOption ignores such
        /// entries.
        /// </summary>
        public IOptionDescription OptionDescription { get; }

        public string Version { get; }

        /// <inheritdoc />
        public override string ToString() { return DisplayName + ", V" + Version; }

        #endregion
    }
}
