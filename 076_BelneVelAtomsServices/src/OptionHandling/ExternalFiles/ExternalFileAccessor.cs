using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.OptionHandling.ExternalFiles
{
	/// <summary>
	/// Static external file accessor storing properties in the properties-node of the external file. 
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
		Justification = "The argument validation is already done in method 'NullCheck'.")]
	internal static class ExternalFileAccessor
	{
		/// <summary>
		/// Property names are keys in the file's properties node; renaming one makes values already
		/// stored under the old name unreadable, so the getters fall back to their defaults.
		/// </summary>
		private const string IgnoreFileHistoryOnReinstallPropertyName = "IgnoreFileHistory";
		private const string IgnoreFileHistoryOnUpdatePropertyName = "IgnoreFileHistoryOnUpdate";
		private const string ReadOnlyPropertyName = "ReadOnly";
		private const string HiddenPropertyName = "Hidden";

		#region Getter methods.

		/// <summary>
		/// This method gets the ignore file history on reinstall flag from the specified external file.
		/// </summary>
		/// <param name="externalFile">The external file.</param>
		/// <returns>Returns <c>true</c> if the reinstallation of an option should ignore the file history, otherwise <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException">Thrown when the argument <paramref name="externalFile"/> is <c>null</c>.</exception>
		/// <exception cref="InvalidOperationException">Thrown when the property <paramref name="externalFile"/>.PropertiesRoot is <c>null</c>.</exception>
		internal static bool GetIgnoreFileHistoryOnReinstall([NotNull] IExternalFile externalFile)
		{
			NullCheck(externalFile);

			// A file without this property is treated as not ignoring its history on reinstall
			// (default false).
			var ignoreFileHistoryOnReinstall = externalFile.PropertiesRoot.GetValue(IgnoreFileHistoryOnReinstallPropertyName, false);
			return ignoreFileHistoryOnReinstall;
		}

		/// <summary>
		/// This method gets the ignore file history on update flag from the specified external file.
		/// </summary>
		/// <param name="externalFile">The external file.</param>
		/// <returns>Returns <c>true</c> if the update of an option should ignore the file history, otherwise <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException">Thrown when the argument <paramref name="externalFile"/> is <c>null</c>.</exception>
		/// <exception cref="InvalidOperationException">Thrown when the property <paramref name="externalFile"/>.PropertiesRoot is <c>null</c>.</exception>
		internal static bool GetIgnoreFileHistoryOnUpdate([NotNull] IExternalFile externalFile)
		{
			NullCheck(externalFile);

			// Unlike the reinstall flag, the update flag defaults to true, so a file without the
			// property ignores its history on update.
			var ignoreFileHistoryOnUpdate = externalFile.PropertiesRoot.GetValue(IgnoreFileHistoryOnUpdatePropertyName, true);
			return ignoreFileHistoryOnUpdate;
		}

		/// <summary>
		/// This method gets the readonly flag from the given external file.
		/// </summary>
		/// <param name="externalFile">The external file.</param>
		/// <returns>Returns a value, which indicates whether the external file is read-only.</returns>
		/// <exception cref="ArgumentNullException">Thrown when the argument <paramref name="externalFile"/> is <c>null</c>.</exception>
		/// <exception cref="InvalidOperationException">Thrown when the property <paramref name="externalFile"/>.PropertiesRoot is <c>null</c>.</exception>
		internal static bool GetReadOnlyFlag([NotNull] IExternalFile externalFile)
		{
			NullCheck(externalFile);

			// Absent property means the file is not read-only.
			var readOnly = externalFile.PropertiesRoot.GetValue(ReadOnlyPropertyName, false);
			return readOnly;
		}

		/// <summary>
		/// This method gets the hidden flag from the given external file.
		/// </summary>
		/// <param name="externalFile">The external file.</param>
		/// <returns>Returns a value, which indicates whether the external file is hidden.</returns>
		/// <exception cref="ArgumentNullException">Thrown when the argument <paramref name="externalFile"/> is <c>null</c>.</exception>
		/// <exception cref="InvalidOperationException">Thrown when the property <paramref name="externalFile"/>.PropertiesRoot is <c>null</c>.</exception>
		internal static bool GetHiddenFlag([NotNull] IExternalFile externalFile)
		{
			NullCheck(externalFile);

			// Absent property means the file is not hidden; the local is named readOnly but holds
			// the hidden flag.
			var readOnly = externalFile.PropertiesRoot.GetValue(HiddenPropertyName, false);
			return readOnly;
		}

		#endregion

		#region Setter methods.

		/// <summary>
		/// This method sets the ignore file history on reinstall flag in the specified external file.
		/// </summary>
		/// <param name="externalFile">The external file.</param>
		/// <param name="ignoreFileHistoryOnReinstall"><c>true</c> to ignore file history on reinstallation, <c>false</c> otherwise.</param>
		/// <exception cref="ArgumentNullException">Thrown when the argument <paramref name="externalFile"/> is <c>null</c>.</exception>
		/// <exception cref="InvalidOperationException">Thrown when the property <paramref name="externalFile"/>.PropertiesRoot is <c>null</c>.</exception>
		internal static void SetIgnoreFileHistoryOnReinstall(IExternalFile externalFile, bool ignoreFileHistoryOnReinstall)
		{
			NullCheck(externalFile);

			// CreateProperty is also used to overwrite an existing value, so calling a setter
			// twice leaves the last value stored.
			externalFile.PropertiesRoot.CreateProperty(IgnoreFileHistoryOnReinstallPropertyName, ignoreFileHistoryOnReinstall);
		}

		/// <summary>
		/// This method sets the ignore file history on update flag in the specified external file.
		/// </summary>
		/// <param name="externalFile">The external file.</param>
		/// <param name="ignoreFileHistoryOnUpdate"><c>true</c> to ignore file history on update, <c>false</c> otherwise.</param>
		/// <exception cref="ArgumentNullException">Thrown when the argument <paramref name="externalFile"/> is <c>null</c>.</exception>
		/// <exception cref="InvalidOperationException">Thrown when the property <paramref name="externalFile"/>.PropertiesRoot is <c>null</c>.</exception>
		internal static void SetIgnoreFileHistoryOnUpdate(IExternalFile externalFile, bool ignoreFileHistoryOnUpdate)
		{
			NullCheck(externalFile);

			externalFile.PropertiesRoot.CreateProperty(IgnoreFileHistoryOnUpdatePropertyName, ignoreFileHistoryOnUpdate);
		}

		/// <summary>
		/// This method sets the readonly flag from the given external file.
		/// </summary>
		/// <param name="externalFile">The external file.</param>
		/// <param name="readOnly"><c>true</c> to found the flag in the properties. </param>
		/// <exception cref="ArgumentNullException">Thrown when the argument <paramref name="externalFile"/> is <c>null</c>.</exception>
		/// <exception cref="InvalidOperationException">Thrown when the property <paramref name="externalFile"/>.PropertiesRoot is <c>null</c>.</exception>
		internal static void SetReadOnlyFlag(IExternalFile externalFile, bool readOnly)
		{
			NullCheck(externalFile);

			externalFile.PropertiesRoot.CreateProperty(ReadOnlyPropertyName, readOnly);
		}

		/// <summary>
		/// This method sets the hidden flag from the given external file.
		/// </summary>
		/// <param name="externalFile">The external file.</param>
		/// <param name="hidden"><c>true</c> to found the flag in the properties. </param>
		/// <exception cref="ArgumentNullException">Thrown when the argument <paramref name="externalFile"/> is <c>null</c>.</exception>
		/// <exception cref="InvalidOperationException">Thrown when the property <paramref name="externalFile"/>.PropertiesRoot is <c>null</c>.</exception>
		internal static void SetHiddenFlag(IExternalFile externalFile, bool hidden)
		{
			NullCheck(externalFile);

			externalFile.PropertiesRoot.CreateProperty(HiddenPropertyName, hidden);
		}

		#endregion

		#region Helper methods.

		/// <summary>
		/// This method verifies that the <paramref name="externalFile"/> is not null.
		/// </summary>
		/// <param name="externalFile">The external file.</param>
		/// <exception cref="ArgumentNullException">Thrown when the argument <paramref name="externalFile"/> is <c>null</c>.</exception>
		/// <exception cref="InvalidOperationException">Thrown when the property <paramref name="externalFile"/>.PropertiesRoot is <c>null</c>.</exception>
		private static void NullCheck(IExternalFile externalFile)
		{
			// Both getters and setters depend on this guard; it runs before any access to
			// PropertiesRoot so a missing node fails with a named exception rather than a null
			// dereference.
			if (externalFile == null)
			{
				throw new ArgumentNullException("externalFile");
			}

			// A file with no properties node cannot hold any of the flags, so this is reported as
			// an invalid state of the file, not of the argument.
			if (externalFile.PropertiesRoot == null)
			{
				throw new InvalidOperationException("PropertiesRoot of external file '{0}' must not be null!".FormatInvariant(externalFile.Name));
			}
		}

		#endregion
	}
}
