using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.SignalConnection.Common
{
	public static class ApplicationHelper
	{
		private static IOutputWindow logger;

		public static IOutputWindow GetLogger()
		{
			// The output window instance is created on first use and cached for the process.
			return logger ?? (logger = (OutputWindow.GetInstance("BelneVel.SignalConnection")));
		}

		/// <summary>
		/// Rooted paths are returned unchanged; relative ones resolve against the application
		/// startup folder rather than the current directory. An empty path yields the startup
		/// folder.
		/// </summary>
		public static string GetAbsolutePath([CanBeEmpty]string relativePath)
		{
			if (relativePath == null)
			{
				throw new ArgumentNullException("relativePath");
			}

			if (Path.IsPathRooted(relativePath))
			{
				return relativePath;
			}

			return Path.Combine(Application.StartupPath, relativePath);
		}

		public static Form GetMainForm(this IUIFramework2 uiFramework)
		{
			// Prefers the owner of the UI parent form, so dialogs attach to the top-level window;
			// falls back to the parent itself.
			return ((Form)uiFramework.UIParent).Owner ?? ((Form)uiFramework.UIParent);
		}

		/// <summary>
		/// Gets the multiprog option if present.
		/// </summary>
		/// <param name="controller"></param>
		/// <returns><c>null</c> if multiprog option is not present.</returns>
		[Obsolete("Use MpExtensions.GetUsedProConOSOption() instead.")]
		public static IOptionDescription GetMultiprogOption(this IDeviceController controller)
		{
			if (controller == null)
			{
				throw new ArgumentNullException("controller");
			}

			// controller may run without set configuration
			if (controller.Options == null)
			{
				return null;
			}

			// search only in top level option, because all IdentifierStrings are top level
			foreach (IOptionDescription option in controller.Options)
			{
				if (option.IsMultiprogOption())
				{
					return option;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the PROCONOS option if present. 
		/// Searches through all installed options and all requested options of installed options.
		/// </summary>
		/// <param name="controller"></param>
		/// <returns><c>null</c> if Proconos option is not present.</returns>
		[Obsolete("Use MpExtensions.GetUsedProConOSOption() instead.")]
		public static IOptionDescription GetProconosOption(this IDeviceController controller)
		{
			if (controller == null)
			{
				throw new ArgumentNullException("controller");
			}

			// controller may run without set configuration
			if (controller.Options == null)
			{
				return null;
			}

			foreach (IOptionDescription option in controller.Options)
			{
				if (IsProconosIdentifier(option.Identifier))
				{
					return option;
				}
				// A match on a required option returns the owning top-level option, not the
				// required one.
				foreach (IOptionDescription requestedOption in option.RequiredOptions)
				{
					if (IsProconosIdentifier(requestedOption.Identifier))
					{
						return option;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Unlike the instance method of the same name, this throws when there is no original
		/// signal or it is not an MP variable, instead of returning 0.
		/// </summary>
		public static int GetSegmentId(this IConnectionEndPoint connectionEndPoint)
		{
			return (connectionEndPoint.OriginalSignals.GetFirstOriginalSignal().GetOriginalSignals()[0] as IMpVariable).SegmentId;
		}

		/// <summary>
		/// Gets the Syncomove option if present.
		/// </summary>
		/// <param name="controller"></param>
		/// <returns><c>null</c> if Proconos or Syncomove option is not present.</returns>
		[Obsolete("Use MpExtensions.GetUsedProConOSOption() instead.")]
		public static IOptionDescription GetSyncomoveOption(this IDeviceController controller)
		{
			if (controller == null)
			{
				throw new ArgumentNullException("controller");
			}

			// controller may run without set configuration
			if (controller.Options == null)
			{
				return null;
			}

			// search only in top level option, because all IdentifierStrings are top level
			foreach (IOptionDescription option in controller.Options)
			{
				if (option.IsSyncomoveOption())
				{
					return option;
				}
			}

			return null;
		}

		/// <summary>
		/// Determines whether the multiprog option is installed.
		/// </summary>
		/// <param name="controller"></param>
		/// <returns><c>true</c> if the multiprog option is installed - <c>false</c> otherwise.</returns>
		[Obsolete("Use MpExtensions.GetUsedProConOSOptionType() instead.")]
		public static bool HasMultiprogOption(this IDeviceController controller)
		{
			if (controller == null)
			{
				throw new ArgumentNullException("controller");
			}

			// controller may run without set configuration
			var proconosOption = GetProconosOption(controller);
			return proconosOption != null && proconosOption.IsMultiprogOption();
		}

		/// <summary>
		/// Determines whether the syncomove option is installed.
		/// </summary>
		/// <param name="controller"></param>
		/// <returns><c>true</c> if the syncomove option is installed - <c>false</c> otherwise.</returns>
		[Obsolete("Use MpExtensions.GetUsedProConOSOptionType() instead.")]
		public static bool HasSyncomoveOption(this IDeviceController controller)
		{
			if (controller == null)
			{
				throw new ArgumentNullException("controller");
			}

			// controller may run without set configuration
			var proconosOption = GetProconosOption(controller);
			return proconosOption != null && proconosOption.IsSyncomoveOption();
		}

		/// <summary>
		/// T must be an interface and type a concrete class implementing it with a public
		/// parameterless constructor; a null type gives null rather than throwing.
		/// </summary>
		public static T InstanciateClass<T>(Type type) where T : class
		{
			if (type == null)
			{
				return null;
			}
			if (!typeof(T).IsInterface)
			{
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} is not an interface.", typeof(T).FullName));
			}
			if (type.IsInterface)
			{
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} is not a class.", type.FullName));
			}
			if (!typeof(T).IsAssignableFrom(type))
			{
				throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "{0} does not implement {1}.", type.FullName, typeof(T).FullName));
			}

			ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);

			if (constructor == null)
			{
				throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "{0} has no parameterless constructor.", type.FullName));
			}

			return (T)constructor.Invoke(null);
		}

		public static T InstanciateClass<T>(string className) where T : class
		{
			// Type.GetType returns null for an unresolved name, so an unknown class name yields
			// null instead of an exception.
			return InstanciateClass<T>(Type.GetType(className));
		}

		/// <summary>
		/// A proconos option that is not a syncomove option is the multiprog option.
		/// </summary>
		/// <param name="optionDescription"></param>
		/// <returns></returns>
		[Obsolete("Use MpExtensions.GetProConOSOptionType() instead.")]
		public static bool IsMultiprogOption(this IOptionDescription optionDescription)
		{
			return IsProconosIdentifier(optionDescription.Identifier) && !IsSyncomoveOption(optionDescription);
		}

		/// <summary>
		/// Determines whether the specified identifier is a proconos identifier.
		/// </summary>
		/// <param name="identifier"></param>
		/// <returns></returns>
		[Obsolete("Use MpExtensions.IsProConOSIdentifier() instead.")]
		public static bool IsProconosIdentifier(string identifier)
		{
			// Case-insensitive prefix match; a null identifier is never a match.
			return null != identifier &&
				   (identifier.ToUpperInvariant().StartsWith("PROCONOS") ||
				   identifier.ToUpperInvariant().StartsWith("LANDALIA.PLC"));
		}

		/// <summary>
		/// To determine whether the owner option is a syncomove option.
		/// </summary>
		/// <param name="optionDescription"></param>
		/// <returns></returns>
		[Obsolete("Use MpExtensions.GetProConOSOptionType() instead.")]
		public static bool IsSyncomoveOption(this IOptionDescription optionDescription)
		{
			if (optionDescription == null)
			{
				throw new ArgumentNullException("optionDescription");
			}

			// check the option itself
			if (IsProconosIdentifier(optionDescription.Identifier))
			{
				// For a PROCONOS option itself, the catalog property decides; it defaults to false
				// when absent.
				if (optionDescription.PropertiesRoot.GetValue("IsMultiprogCatalogOption", false))
				{
					return true;
				}
				return false;
			}
			// check the dependend options
			foreach (IOptionDescription requiredOption in optionDescription.RequiredOptions)
			{
				if (IsProconosIdentifier(requiredOption.Identifier))
				{
					return true;
				}
			}

			return false;
		}
	}
}
