/*
 * Reads and writes flags and settings kept as properties under an option description's property
 * root. Each getter looks for a property whose name ends with one of the keys below, using
 * SingleOrDefault. When no such property exists, the getter returns a fixed default. Each setter
 * hands the plain key and the value to CreateProperty. The KOP file information is the one
 * compound entry: it is stored as an XML string, deserialized on read, and rewritten inside an
 * object-store transaction. The class keeps no state of its own, so its methods can be called in
 * any order.
 */
using System;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.KopFileInformation;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling
{
	public static class OptionPropertiesRoot
	{
		#region PropertyNames

		/// <summary>
		/// These are the stored property names, and some differ from their field names: Contact is
		/// stored as "CreatorContact". The getters match keys as suffixes, so GetCreator's
		/// "Creator" does not match "CreatorContact", but any other name ending in "Creator" would
		/// match.
		/// </summary>
		private const string Creator                            = "Creator";
		private const string Contact                            = "CreatorContact";
		private const string InstalledIntegratedInstallMode     = "OptionInstallationType";
		private const string BuiltInOptionIdentifier            = "IsBuiltInOption";
		private const string InstalledIntegrated                = "InstalledIntegrated";
		private const string IgnoreOptionDependencies           = "IgnoreOptionDependencies";
		private const string KopFileInformationName             = "KopFileInformation";
		private const string ForceColdBootOnInstallation        = "ForceColdBootOnInstallation";
		private const string HasCodeGenerator                   = "HasCodeGenerator";
		private const string AdditionalContents                 = "AdditionalContents";
        private const string MergeHmiConfig                     = "MergeHmiConfig";
        private const string IsMultiprogCatalogOption           = "IsMultiprogCatalogOption";
        private const string RestoreUserFilesAfterKssUpdateKey  = "RestoreUserFilesAfterKssUpdate";
		#endregion

		#region GetMethods

		public static string            GetAdditionalContents               (IOptionDescription optionDescription)
		{
            // SingleOrDefault throws InvalidOperationException when more than one property name
            // ends with the key, and the same holds for every getter that uses this lookup.
            var addContents = optionDescription.PropertiesRoot.Properties.SingleOrDefault(x => x.Name.EndsWith(AdditionalContents));
            if (addContents == null)
            {
                return string.Empty;
            }
            // If the property exists but its Value is null, this cast yields null, while a missing
            // property gives an empty string.
            return (String)addContents.Value;
        }

		public static string            GetContact                          (IOptionDescription optionDescription)
		{
			// A missing property and a null Value both fall through the null-conditional chain to
			// an empty string; ToString turns a non-string value into text.
			return optionDescription.PropertiesRoot.Properties.SingleOrDefault(prop => prop.Name.EndsWith(Contact))?.Value?.ToString() ?? string.Empty;
		}

		public static string            GetCreator                          (IOptionDescription optionDescription)
		{
			return optionDescription.PropertiesRoot.Properties.SingleOrDefault(prop => prop.Name.EndsWith(Creator))?.Value?.ToString() ?? string.Empty;
		}

		public static bool              GetForceColdBootOnInstallation      (IOptionDescription optionDescription)
		{
            var forceColdBootOnInstallation = optionDescription.PropertiesRoot.Properties.SingleOrDefault(x=>x.Name.EndsWith(ForceColdBootOnInstallation));
            if (forceColdBootOnInstallation == null)
            {
                return false;
            }
            // The stored value must be a boxed bool, as SetForceColdBootOnInstallation writes it;
            // any other type makes the unboxing cast throw InvalidCastException.
            return (Boolean)forceColdBootOnInstallation.Value;
		}

		public static bool              GetHasCodeGenerator                 (IOptionDescription optionDescription)
		{
			var hasCodeGenerator = optionDescription.PropertiesRoot.Properties.SingleOrDefault(x => x.Name.EndsWith(HasCodeGenerator));
            // If property is not set return true to ensure backward compatibility to previous option package handling (code generator always available for carton for instance)
            if (hasCodeGenerator == null)
            {
                return true;
            }
            return (Boolean)hasCodeGenerator.Value;
		}

		public static bool              GetIgnoreOptionDependencies         (IOptionDescription optionDescription)
		{
			var ignoreOptionDependencies = optionDescription.PropertiesRoot.Properties.SingleOrDefault(x => x.Name.EndsWith(IgnoreOptionDependencies));
            if (ignoreOptionDependencies == null)
            {
                return false;
            }
            return (Boolean)ignoreOptionDependencies.Value;
		}

        /// <summary>
        /// This getter checks for a null PropertiesRoot or Properties before searching and returns
        /// false in those cases, the same result as a missing property.
        /// </summary>
        public static bool GetIsMultiprogCatalogOption(IOptionDescription optionDescription)
        {
            if (optionDescription.PropertiesRoot       == null
                || optionDescription.PropertiesRoot.Properties == null)
            {
                return false;
            }

            var isMultiprogCatalogOption = optionDescription.PropertiesRoot.Properties.SingleOrDefault(prop => prop.Name.EndsWith(IsMultiprogCatalogOption));
            if (isMultiprogCatalogOption == null)
            {
                return false;
            }
            return (Boolean)isMultiprogCatalogOption.Value;
        }

        /// <summary>
        /// Returns null for a null description or when no entry is stored; otherwise it reads the
        /// XML string written by SetKopFileInformation and deserializes it into a
        /// KopFileInformation.
        /// </summary>
        public static KopFileInformation    GetKopFileInformation               (IOptionDescription optionDescription)
        {
            if (optionDescription == null) return null;

            var propRoot = optionDescription.PropertiesRoot;
            // This lookup uses the root's ContainsProperty and GetPropertyValue with the key
            // itself, not the suffix search used by the other getters.
            if (!propRoot.ContainsProperty(KopFileInformationName)) return null;

            var xml = propRoot.GetPropertyValue<string>(KopFileInformationName);

            return XmlSerializerHelper.DeserializeFromString<KopFileInformation>(xml);
        }

        /// <summary>
        /// When the property is absent, this returns true, as do GetHasCodeGenerator and
        /// GetRestoreUserFilesAfterKssUpdate; the remaining bool getters default to false.
        /// </summary>
        public static bool              GetMergeHmiConfig                   (IOptionDescription optionDescription)
        {
            var mergeHmiConfig = optionDescription.PropertiesRoot.Properties.SingleOrDefault(description => description.Name.EndsWith(MergeHmiConfig));
            if (mergeHmiConfig == null)
            {
                return true;
            }
            return (Boolean)mergeHmiConfig.Value;
        }

		/// <summary>
		/// Returns Manual when the root, its property list or the property itself is missing.
		/// </summary>
		public static OptionInstallationType GetOptionInstallationType      (IOptionDescription optionDescription)
		{
            if (optionDescription.PropertiesRoot           == null
                || optionDescription.PropertiesRoot.Properties == null)
            {
                return OptionInstallationType.Manual;
            }

            var installationType = optionDescription.PropertiesRoot.Properties.SingleOrDefault(prop => prop.Name.EndsWith(InstalledIntegratedInstallMode));
            if (installationType == null)
            {
                return OptionInstallationType.Manual;
            }
            // The value must unbox to OptionInstallationType, which is how
            // SetOptionInstallationType stores it.
            return (OptionInstallationType)installationType.Value;
		}

		public static bool              GetOptionInstallIntegrated          (IOptionDescription optionDescription)
		{
			var installed = optionDescription.PropertiesRoot.Properties.SingleOrDefault(x => x.Name.EndsWith(InstalledIntegrated));
            if (installed == null)
            {
                return false;
            }
            return (Boolean)installed.Value;
		}

        public static bool              GetRestoreUserFilesAfterKssUpdate   (IOptionDescription optionDescription)
        {
            var restoreUserfiles = optionDescription.PropertiesRoot.Properties.SingleOrDefault(x => x.Name.EndsWith(RestoreUserFilesAfterKssUpdateKey));
            if (restoreUserfiles == null)
            {
                // A missing entry means user files are restored.
                return true;
            }
            return (Boolean)restoreUserfiles.Value;
        }

		#endregion

        #region HasProperty

        /// <summary>
        /// Tells whether the code-generator flag was stored at all, which GetHasCodeGenerator
        /// cannot show because it also returns true when the flag is absent. Any does not throw
        /// when several names match.
        /// </summary>
        public static bool              HasCodeGeneratorProperty(IOptionDescription optionDescription)
        {
            return optionDescription.PropertiesRoot.Properties.Any(x => x.Name.EndsWith(HasCodeGenerator));
        }

        #endregion

		#region SetMethods

		public static void SetAdditionalContents(IOptionDescription optionDescription, string additionalContents)
		{
			optionDescription.PropertiesRoot.CreateProperty(AdditionalContents, (object)additionalContents);
		}

		/// <summary>
		/// Writes the IsBuiltInOption flag; none of the getters here read it back.
		/// </summary>
		public static void              SetBuiltInOptionAttribute           (IOptionDescription optionDescription, bool buildtIn)
		{
            optionDescription.PropertiesRoot.CreateProperty(BuiltInOptionIdentifier, (object)buildtIn);
		}

		public static void              SetContact                          (IOptionDescription optionDescription, string contact)
		{
			optionDescription.PropertiesRoot.CreateProperty(Contact, (object)contact);
		}

		public static void              SetCreator                          (IOptionDescription optionDescription, string creator)
		{
			optionDescription.PropertiesRoot.CreateProperty(Creator, (object)creator);
		}

		public static void              SetForceColdBootOnInstallation      (IOptionDescription optionDescription, bool forceColdBootOnInstallation)
		{
			optionDescription.PropertiesRoot.CreateProperty(ForceColdBootOnInstallation, (object)forceColdBootOnInstallation);
		}

		public static void              SetHasCodeGenerator                 (IOptionDescription optionDescription, bool hasCodeGenerator)
		{
            optionDescription.PropertiesRoot.CreateProperty(HasCodeGenerator, (object)hasCodeGenerator);
		}

		public static void              SetIgnoreOptionDependencies         (IOptionDescription optionDescription, bool ignoreOptionDependencies)
		{
			optionDescription.PropertiesRoot.CreateProperty(IgnoreOptionDependencies, (object)ignoreOptionDependencies);
		}

        /// <summary>
        /// Records which tool and version last wrote the option, keeping any KOP file information
        /// already stored and replacing only LastModifiedTool. With no stored entry, a new
        /// KopFileInformation is built from the tool info, and its LastModifiedTool is then set to
        /// that same object. With a stored entry, all other fields come from the deserialized XML.
        /// </summary>
        public static void              SetKopFileInformation                ([NotNull] IObjectStore objectStore, [NotNull] IOptionDescription optionDescription, KopFileTool tool, string version)
        {
            if (objectStore == null) throw new ArgumentNullException(nameof(objectStore));
            if (optionDescription == null) throw new ArgumentNullException(nameof(optionDescription));

            // Reading, changing and writing the entry all happen in one transaction. EndUpdate
            // runs only if no earlier step throws; otherwise the using block disposes the
            // transaction without it.
            using (var trans = new OsTrans(objectStore, "WriteKopFileInformation"))
            {
                var currentInformation = GetKopFileInformation(optionDescription);
                // DateTime.Now is local time, so the recorded timestamp depends on the machine's
                // time zone.
                var lastToolInfo = new KopFileToolInformation(tool, version, DateTime.Now);

                if (currentInformation == null)
                {
                    currentInformation = new KopFileInformation(lastToolInfo);
                }

                // This assignment is needed for an entry read from the store. For a freshly built
                // entry it sets the same object again.
                currentInformation.LastModifiedTool = lastToolInfo;

                // The whole object is serialized back into one XML string under the exact key that
                // GetKopFileInformation checks for.
                var propRoot = optionDescription.PropertiesRoot;
                ((IDomainObject)propRoot).CreateProperty(KopFileInformationName, XmlSerializerHelper.SerializeToString(currentInformation));

                trans.EndUpdate();
            }
        }

        public static void              SetMergeHmiConfig                   (IOptionDescription optionDescription, bool mergeHmiConfig)
        {
            optionDescription.PropertiesRoot.CreateProperty(MergeHmiConfig, (object)mergeHmiConfig);
		}

		/// <summary>
		/// Stores the enum value boxed as itself, which is what the cast in
		/// GetOptionInstallationType expects.
		/// </summary>
		public static void              SetOptionInstallationType           (IOptionDescription optionDescription, OptionInstallationType optionInstallationType)
		{
			optionDescription.PropertiesRoot.CreateProperty(InstalledIntegratedInstallMode, (object)optionInstallationType);
		}

		public static void              SetOptionInstallIntegrated          (IOptionDescription optionDescription, bool installedIntegrated)
		{
			optionDescription.PropertiesRoot.CreateProperty(InstalledIntegrated, (object)installedIntegrated);
		}

        public static void              SetRestoreUserFilesAfterKssUpdate   (IOptionDescription optionDescription, bool   restoreUserFilesAfterKssUpdate)
        {
            optionDescription.PropertiesRoot.CreateProperty(RestoreUserFilesAfterKssUpdateKey, (object)restoreUserFilesAfterKssUpdate);
        }

		#endregion
	}
}
