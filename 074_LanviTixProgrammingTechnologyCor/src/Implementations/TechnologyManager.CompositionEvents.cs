/*
 * Keeps one technology context and one controller technology manager per robot, and answers
 * technology queries through them. Providers are keyed by technology name at construction, and the
 * ones that are type initializers run once there. A context is created on first use and subscribes
 * to the robot's ObjectInvalidated event. Once the robot reports itself invalid, the context
 * raises Destroyed and is dropped together with its manager.
 */
namespace LanviTix.Programming.TechnologyCore.Implementations
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Linq;
	using Landalia.Logging;
	using Landalia.TechnologyCore;
	using TelveVo.Create3D;

	[Export(typeof(ITechnologyManager))]
	public class TechnologyManager : ITechnologyManager
	{
		private readonly IOptionPackageInfo optionPackageInfo;
		private readonly Dictionary<string, ISimTechnologyProvider> technologyProviders;
		private readonly Dictionary<ISimComponent, SimTechnologyContext> contexts = new Dictionary<ISimComponent, SimTechnologyContext>();
		private readonly ILogger logger = LoggerFactory.GetLogger<TechnologyManager>();
		private readonly Dictionary<SimTechnologyContext, ControllerTechnologyManager> managers = new Dictionary<SimTechnologyContext, ControllerTechnologyManager>();

		[ImportingConstructor]
		public TechnologyManager(
			[ImportMany] IEnumerable<ISimTechnologyProvider> providers,
			[Import(AllowDefault = true)] IOptionPackageInfo optionPackageInfo)
		{
			// ToDictionary throws when two providers share a TechnologyName, so names must be
			// unique.
			this.technologyProviders = providers?.ToDictionary(p => p.TechnologyName) ?? throw new ArgumentNullException(nameof(providers));
			this.optionPackageInfo = optionPackageInfo;

			this.InvokeTypeInitializer();
		}

		public IEnumerable<ITechnology> GetTechnologies(ISimComponent robot)
		{
			return this.GetTechnologyManager(robot).GetTechnologies();
		}

		public bool IsTechnologyInstalled(string technologyName)
		{
			if (technologyName == null)
				throw new ArgumentNullException(nameof(technologyName));

			return this.technologyProviders.ContainsKey(technologyName);
		}

		public bool IsTechnologyAvailable(ISimComponent robot, string technologyName)
		{
			if (robot == null)
				throw new ArgumentNullException(nameof(robot));
			if (technologyName == null)
				throw new ArgumentNullException(nameof(technologyName));

			if (!this.IsTechnologyInstalled(technologyName))
				return false;
			// optionPackageInfo may be absent because of AllowDefault, in which case this check is
			// skipped; only an explicit false rejects the technology.
			if (this.optionPackageInfo?.IsOptionInstalled(robot, technologyName) == false)
				return false;

			return this.GetTechnology(robot, technologyName) != null;
		}

		public IInlineForm GetInlineForm(ISimComponent robot, string provider, string command, string variant)
		{
			// Technologies are asked in order, and the first non-null inline form is returned.
			return GetTechnologies(robot)
				.Select(p => p.GetInlineForm(provider, command, variant))
				.FirstOrDefault(r => r != null);
		}

		public ITechnology GetTechnology(ISimComponent robot, string name)
		{
            return this.GetTechnologyManager(robot).GetTechnology(name);
		}

		public IControllerTechnologyManager GetTechnologyManager(ISimComponent robot)
		{
			var context = this.GetOrCreateContext(robot);
			if (!this.managers.TryGetValue(context, out var manager))
			{
				manager = new ControllerTechnologyManager(this.technologyProviders, context);
				// GetOrCreateContext can remove the context of an already invalid robot right
				// after creating it. The manager is then returned but not cached, so nothing is
				// kept for that robot.
				if (this.contexts.TryGetValue(robot, out var current) && current == context)
					this.managers[context] = manager;
			}
			return manager;
		}

		private SimTechnologyContext GetOrCreateContext(ISimComponent robot)
		{
			if (!this.contexts.TryGetValue(robot, out var context))
			{
				context = new SimTechnologyContext(robot);
				this.contexts[robot] = context;
				robot.ObjectInvalidated += this.OnRobotInvalidated;
				// A robot that is already invalid when first queried is cleaned up at once instead
				// of waiting for an event.
				RemoveContextWhenInvalid(robot);

				this.logger.Debug($"Created TechnologyContext for robot {robot.Name}.");
			}

			return context;
		}

		private void OnRobotInvalidated(object sender, EventArgs e)
		{
			this.RemoveContextWhenInvalid(sender as ISimComponent);
		}

		private void RemoveContextWhenInvalid(ISimComponent robot)
		{
			if (robot == null || robot.IsValid)
				return;

			// After unsubscribing, later invalidation events for this robot no longer reach the
			// manager.
			robot.ObjectInvalidated -= this.OnRobotInvalidated;

			if (this.contexts.TryGetValue(robot, out var context))
			{
				// Listeners hear about the destruction before the context and its manager leave
				// both tables.
				context.NotifyDestroyed();
				this.contexts.Remove(robot);
				this.managers.Remove(context);

                this.logger.Debug($"Destroyed TechnologyContext for robot {context.Name}.");
			}
		}

		private void InvokeTypeInitializer()
		{
			foreach (var initializer in this.technologyProviders.Values.OfType<ISimTechnologyTypeInitializer>())
			{
				initializer.InitializeTechnologyType();
                this.logger.Debug($"Called type initializer for technology {initializer.TechnologyType.FullName}.");
			}
		}
	}
}
