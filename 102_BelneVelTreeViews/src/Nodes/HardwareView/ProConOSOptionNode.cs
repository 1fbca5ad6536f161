using System;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExtensionMethods;


namespace BelneVel.TreeViews.Nodes.HardwareView
{
	/// <summary>
	/// Spezieller Knoten für ProConOS Optionen. Wird eingesetzt falls eine Option 
	/// vorhanden ist, die ein externes Programm erfordert, das nicht als Tool 
	/// zur Verfügung steht, aber einen eigenen Optionsindikator verwendet.
	/// </summary>
	internal class ProConOSOptionNode : ExternalToolControllerNode
	{
		#region Fields


		/// <summary>
		/// Flag, welches anzeigt ob es sich um eine integrierte ProConOS Option handelt.
		/// </summary>
		private readonly bool isIntegratedProConOSOption;


		#endregion




		#region Construction, Destruction


		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="ProConOSOptionNode"/>-Klasse.
		/// </summary>
		/// <param name="deviceController">Der Controller.</param>
		/// <param name="parentNode">Der Vaterknoten.</param>
		/// <param name="optionDescription">Die zugehörige Option.</param>
		public ProConOSOptionNode(IDeviceController deviceController, NodeObject parentNode, IOptionDescription optionDescription)
			: base(deviceController, parentNode, "MP", "Multiprog.OpenEditor", "Multiprog.DeleteOption", null, optionDescription, false)
		{
			// Only an option with a minimum version of exactly 4.0.0 counts as integrated; any
			// other or missing version uses the option's own name and image.
			isIntegratedProConOSOption = optionDescription.MinVersion == new Version(4, 0, 0);
		}


		#endregion




		#region LandaliaTreeBaseNode Overrides


		public override string DisplayName
		{
			get
			{
				if (isIntegratedProConOSOption)
					return base.DisplayName;

				return GetOptionDescriptionDisplayName();
			}
		}


		public override object Image
		{
			get
			{
				if (isIntegratedProConOSOption)
					return base.Image;

				return DefaultImageAttribute.GetValue(OptionDescription);
			}
		}


		public override string ImageName
		{
			get
			{
				if (isIntegratedProConOSOption)
					return base.ImageName;

				return DefaultImageAttribute.GetName(OptionDescription);
			}
		}


		public override bool Enabled
		{
			get
			{
				// Suche im aktuellen DeviceController nach einem ProConOs Full oder Ltd
				if (IsProConOSFullOption(OptionDescription))
					return base.Enabled;

				// Gibt es kein ProConOs im DeviceController, wird die Option fuer Catalog-Projekte aktiviert.
				return !DeviceController.Options.Any(IsProConOSCatalogOption) && base.Enabled;
			}
		}


		#endregion
		#region Public Methods


		/// <summary>
		/// Liefert, ob diese Option eine ProConOs-Projekt-Option darstellt. Es wird streng geprueft, ob die Option 
		/// dazu geeignet ist.
		/// </summary>
		/// <param name="option">Zu pruefende Option.</param>
		/// <returns>
		/// true, falls es eine gueltige ProConOs-Projekt-Option ist, sonst false.
		/// </returns>
		public static bool IsProConOSProjectOption(IOptionDescription option)
		{
			// Full version is checked first, so a full option counts as a project option even when
			// its catalog flag is set.
			if (IsProConOSFullOption(option))
				// ProConOS als Vollversion ist immer eine ProConOS Projekt Option
				return true;

			if (!IsProConOSIdentifier(option.Identifier))
				// Die ID muss zu einer ProConOs Option passen ....
				return false;

			// Wird der Identifier nicht verwendet, sind Eigenschaften in den Metadaten notwendig
			if (option.PropertiesRoot.GetValue("IsMultiprogCatalogOption", false))
				// Es handelt sich um eine ProConOS Catalog-Projekt-Option
				return false;

			return true;
		}


		/// <summary>
		/// Liefert, ob diese Option Vollversion ist.
		/// </summary>
		/// <param name="option">Zu pruefende Option.</param>
		/// <returns>
		/// true, falls es eine gueltige Option mit Vollversion ist, sonst false.
		/// </returns>
		public static bool IsProConOSFullOption(IOptionDescription option)
		{
			// Identifier match ignores case; "ltd" anywhere in the identifier marks the limited
			// version, so full and Ltd are mutually exclusive for the same identifier.
			if (option.Identifier.Contains("LANDALIA.PLC", StringComparison.OrdinalIgnoreCase) && !option.Identifier.Contains("ltd", StringComparison.OrdinalIgnoreCase))
				return true;

			return false;
		}


		/// <summary>
		/// Liefert, ob diese Option Ltd-Version ist.
		/// </summary>
		/// <param name="option">Zu pruefende Option.</param>
		/// <returns>
		/// true, falls es eine gueltige Option mit Ltd-Version ist, sonst false.
		/// </returns>
		public static bool IsProConOSLtdOption(IOptionDescription option)
		{
			if (option.Identifier.Contains("LANDALIA.PLC", StringComparison.OrdinalIgnoreCase) && option.Identifier.Contains("ltd", StringComparison.OrdinalIgnoreCase))
				return true;

			return false;
		}


		/// <summary>
		/// Liefert, ob diese Option eine ProConOs-Catalog-Option darstellt.
		/// </summary>
		/// <param name="option">Zu pruefende Option.</param>
		/// <returns>
		/// true, falls es eine gueltige ProConOs-Catalog-Option ist, sonst false.
		/// </returns>
		public static bool IsProConOSCatalogOption(IOptionDescription option)
		{
			// With a matching identifier only the catalog flag decides; otherwise an option counts
			// as catalog when any required option has a matching identifier, and a null list means
			// false.
			if (IsProConOSIdentifier(option.Identifier))
				// Wird der Identifier fuer den Catalog-Wert verwendet, muss man nichts im PropertyRoot pruefen .....
				return option.PropertiesRoot.GetValue("IsMultiprogCatalogOption", false);

			if (option.RequiredOptions != null)
				// Wird der Identifier nicht verwendet, sind Optionen in den benoetigten Optionen enthalten,
				// welche einen ProConOs-Identifier enthalten ....
				return option.RequiredOptions.Any(o => IsProConOSIdentifier(o.Identifier));

			return false;
		}


		#endregion


		#region ExternalToolControllerNode Overrides


		/// <summary>
		/// Liefert, ob das Löschen des Knotens erlaubt ist.
		/// </summary>
		/// <returns>true falls das Löschen erlaubt ist, ansonsten false.</returns>
		public override bool CanDelete()
		{
			// A missing delete command gives null, and null AND Enabled is not equal to Enabled,
			// so deletion is refused.
			return (DeleteToolCommand?.GetCommandState(GetContextOfFocusedWindow(), DeviceController, OptionDescription) & CommandStates.Enabled) ==
				CommandStates.Enabled;
		}


		/// <summary>
		/// Löscht den Knoten, wenn dies erlaubt ist.
		/// </summary>
		public override void Delete()
		{
			// Delete repeats the check so a direct call cannot bypass the command state.
			if (!CanDelete())
				return;

			DeleteToolCommand.Execute(GetContextOfFocusedWindow(), DeviceController, OptionDescription);
		}


		#endregion


		#region Private Static


		/// <summary>
		/// Prueft, ob es sich um einen ProConOs-Identifier handelt.
		/// </summary>
		/// <param name="identifier">Zu pruefender Identifier.</param>
		/// <returns>Gibt true zurueck, falls der Identifier ein ProConOs-Identifier ist.</returns>
		private static bool IsProConOSIdentifier(string identifier)
		{
			// A null identifier never matches; both prefixes are compared ignoring case.
			return identifier != null && (identifier.StartsWith("PROCONOS", StringComparison.OrdinalIgnoreCase) || 
										  identifier.StartsWith("LANDALIA.PLC", StringComparison.OrdinalIgnoreCase));
		}


		#endregion


		#region Private


		private string GetOptionDescriptionDisplayName()
		{
			// Ermittle DisplayName der Option
			string displayName = OptionDescription.GetNameForUser();

			// Ermittle Versionsnummer der Option
			Version version = OptionDescription.MinVersion;
			if (version == null)
				return displayName;

			displayName += version.Build != -1
				? " (V" + version.ToString(3) + ")"
				: string.Format(" (V{0})", version);

			// Setze Versionsnummer hinter DisplayName und gebe es zurueck
			return displayName;
		}


		#endregion
	}
}
