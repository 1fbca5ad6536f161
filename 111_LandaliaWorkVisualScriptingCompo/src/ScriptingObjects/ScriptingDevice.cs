using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.DependencyInjection;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
	/// <summary>
	/// <see cref="ScriptingDevice"/> is a ScriptingObject for scripting methods and properties of the Device.
	/// </summary>
	public class ScriptingDevice : ScriptingObject, IScriptingDevice
	{
		/// <summary>
		/// A fresh wrapper is built for every lookup, so it holds no state beyond the device it
		/// wraps.
		/// </summary>
		private readonly ILogger logger = LoggerFactory.GetLogger<ScriptingDevice>();
		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptingDevice"/> class.
		/// </summary>
		/// <param name="container">The dependency injection container.</param>
		/// <param name="activeDevice">The <see cref="IActiveDevice"/>.</param>
		public ScriptingDevice([NotNull] IContainer container, [NotNull] IActiveDevice activeDevice)
			: base(container, activeDevice)
		{
		}

		/// <summary>
		/// Gets or sets the display name.
		/// </summary>
		public string DisplayName
		{
			get
			{
				return this.ActiveDevice.DisplayName;
			}

			set
			{
				this.ActiveDevice.DisplayName = value;
				// Logs the new name only and does not check whether the name actually changed.
				this.logger.Debug($"Change display name of device to {value}");
			}
		}

		/// <summary>
		/// Gets the original catalog name.
		/// </summary>
		public string OriginalCatalogName
		{
			get
			{
				return this.ActiveDevice.GetOriginalCatalogName();
			}
		}

		/// <summary>
		/// Gets the original name.
		/// </summary>
		public string OriginalName
		{
			get
			{
				return this.ActiveDevice.GetOriginalName();
			}
		}

		/// <summary>
		/// Gets the <see cref="ActiveDevice"/> or its derivative type.
		/// </summary>
		protected IActiveDevice ActiveDevice
		{
			get
			{
				// Cast of the object given to the constructor, which only accepts an
				// IActiveDevice.
				return (IActiveDevice)this.OriginalObject;
			}
		}
	}
}
