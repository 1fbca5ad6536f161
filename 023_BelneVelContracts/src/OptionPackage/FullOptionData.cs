/*
 * Extends OptionData with install and download flags, supported target versions and an Error, for
 * data contract transfer. The three extra data members are not required, so messages that lack
 * them still deserialize and keep default values. Error has no DataMember attribute and is
 * therefore never serialized.
 */
using System;
using System.Runtime.Serialization;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.Contracts.OptionPackage
{
    [DataContract (Namespace = "BelneVel.Contracts")]
    public class FullOptionData : OptionData
    {
        private bool _isInstalled;
        private bool _canDownloaded;
        private string[] _supportedTargetVersions;

        public FullOptionData()
        {
        }

        /// <summary>
        /// Takes over only the OptionData part, so the flags stay false and SupportedTargetVersions
        /// stays null.
        /// </summary>
        public FullOptionData(OptionData optionData) : base(optionData)
        {
        }

        /// <summary>
        /// The base constructor copies the OptionData part, then the flags and the versions array
        /// are taken over. The array reference is shared, not cloned, and Error is not copied.
        /// </summary>
        public FullOptionData(FullOptionData optionData) : base(optionData)
        {
            CanDownloaded = optionData.CanDownloaded;
            IsInstalled = optionData.IsInstalled;
            SupportedTargetVersions = optionData.SupportedTargetVersions;
        }

        public FullOptionData(string name, string version) : base(name, version)
        {
        }

        /// <summary>
        /// SupportedTargetVersions stays null here.
        /// </summary>
        public FullOptionData(string name, string version, bool canDownloaded, bool isInstalled) : base(name, version)
        {
            CanDownloaded = canDownloaded;
            IsInstalled = isInstalled;
        }

        [DataMember (IsRequired = false)]
        public bool IsInstalled
        {
            [ExcludeFromAutomaticTest]
            get { return _isInstalled; }
            [ExcludeFromAutomaticTest]
            set { _isInstalled = value; }
        }

        [DataMember (IsRequired = false)]
        public bool CanDownloaded
        {
            [ExcludeFromAutomaticTest]
            get { return _canDownloaded; }
            [ExcludeFromAutomaticTest]
            set { _canDownloaded = value; }
        }

        [DataMember (IsRequired = false)]
        public string[] SupportedTargetVersions
        {
            [ExcludeFromAutomaticTest]
            get { return _supportedTargetVersions; }
            [ExcludeFromAutomaticTest]
            set { _supportedTargetVersions = value; }
        }

        public Exception Error { get; set; }
    }
}
