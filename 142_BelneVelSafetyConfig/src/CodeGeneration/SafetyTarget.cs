/*
 * Shared base for build targets that emit safety files. Subclasses implement Build, and the
 * helpers give each output a unique local name plus a manifest that copies it to the controller
 * path for a specific controller.
 */
using System;
using System.IO;
using System.Windows;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.DeploymentPackage;
using BelneVel.SafetyConfig.Common;
using Action = BelneVel.DeploymentPackage.Action;

namespace BelneVel.SafetyConfig.CodeGeneration
{
	/// <summary>
	/// Base class for safety related targets
	/// </summary>
	internal abstract class SafetyTarget : ITarget, ITargetProvider, INeedUIThread, IDisposable
	{
		/// <summary>
		/// Controller-side directory prefixed to safety file names; the package handler tests for
		/// its "Config:" start.
		/// </summary>
		internal const string DefaultSafetyPath = "Config:\\User\\Common\\";

		protected bool disposed;

		#region ITarget Members

		public abstract IBuildResult Build(object item, IPlatformModel model, string outputDirectory);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public ITarget Target
		{
			get { return this; }
		}

		#endregion

		protected static ExternalFileManifest CreateSafetyPackageElementManifest(string actionParameter)
		{
			return new ExternalFileManifest
			{
				ElementType = KrcElementType.SAFETY.ToString(),
				PreAction = Action.none.ToString(),
				Action = Action.copy.ToString(),
				PostAction = Action.none.ToString(),
				AdditionType = ExternalFileAdditionType.SpecificController,
				ActionParameter = actionParameter
			};
		}

		/// <summary>
		/// Prefixes a 32-digit hex GUID, as in "&lt;32 hex digits&gt;USERPDI.SAF", so repeated
		/// builds in one directory do not overwrite each other; the manifest carries the real name.
		/// </summary>
		protected static string CreateUniqueFilePath(string outputDirectory, string basicFileName)
		{
			return Path.Combine(outputDirectory, Guid.NewGuid().ToString("N") + basicFileName);
		}

		/// <summary>
		/// Only sets the flag here; subclasses that hold resources override it.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			disposed = true;
		}
	}
}
