using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.CoreUtil.DependencyInjection;
using Landalia.WorkVisual.Scripting;
using System;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
	/// <summary>
	/// Class <see cref="ScriptingCell"/> is the base <see cref="ScriptingObject"/> for scripting methods and properties of the cell.
	/// </summary>
	public class ScriptingCell : ScriptingObject, IScriptingCell
	{
		private readonly IDomainObjectService domainObjectService;

		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptingCell"/> class.
		/// </summary>
		/// <param name="container">The dependency injection container.</param>
		/// <param name="domainObjectService"><see cref="IDomainObjectService"/> to execute atomic operations to create and alter the DomainModel. </param>
		public ScriptingCell([NotNull] IContainer container, [NotNull] IDomainObjectService domainObjectService)
			: base(container, domainObjectService?.GetCell())
		{
			if (domainObjectService == null)
			{
				throw new ArgumentNullException(nameof(domainObjectService));
			}

			if (container == null)
			{
				throw new ArgumentNullException(nameof(container));
			}

			this.domainObjectService = domainObjectService;

			// The collections keep the service and look up controllers and networks through it, so
			// they follow the same cell.
			this.Controllers = new ScriptingControllersCollection(container, domainObjectService);
			this.RobotsNetworks = new ScriptingRobotsNetworksCollection(container, domainObjectService);
			var cell = domainObjectService?.GetCell();
			// A cell without an identifier gets a fresh GUID once; an existing identifier is never
			// overwritten.
			if (cell != null && string.IsNullOrEmpty(cell.Identifier))
			{
				cell.Identifier = Guid.NewGuid().ToString();
			}
		}

		/// <summary>
		/// Gets or sets the display name.
		/// </summary>
		public string DisplayName
		{
			get
			{
				return this.domainObjectService.GetCell().DisplayName;
			}

			set
			{
				this.domainObjectService.GetCell().DisplayName = value;
			}
		}

		/// <summary>
		/// Gets the robot networks collection.
		/// </summary>
		public IScriptingRobotsNetworksCollection RobotsNetworks { get; }

		/// <summary>
		/// Gets the controllers collection.
		/// </summary>
		public IScriptingControllersCollection Controllers { get; }

		/// <summary>
		/// Generates the code for all controllers in this cell.
		/// </summary>
		public void GenerateCode()
		{
			// Uses the no-argument overload, so rule validation is suppressed for every
			// controller. The first failure throws and stops the remaining controllers.
			foreach (var controller in this.Controllers)
			{
				controller.GenerateCode();
			}
		}
	}
}
