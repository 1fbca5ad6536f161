using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.AtomsServices;
using BelneVel.Contracts;
using BelneVel.CoreUtil;

namespace LanviTix.TechnologyManager.Ilf
{
	/// <summary>
	/// Adapter for the global context manager. It uses the LANDALIA <see cref="IUIFramework2"/> context management if that's available.
	/// </summary>
	[Export(typeof(ISimGlobalContextManager))]
	public class SimGlobalContextManager : ISimGlobalContextManager
	{
		/// <summary>
		/// Simple internal context class to support a simple internal context management for the SimGlobalContextManager.
		/// It is used only if the LANDALIA component framework is not available.
		/// </summary>
		private class Context : IContext
		{
			private object value;

			public string Name { get; }
			public object Value
			{
				get
				{
					return value;
				}
				set
				{
					// The event fires only on a real change, so setting an equal value is silent.
					if (!object.Equals(this.value, value))
					{
						this.value = value;
						this.ValueChanged?.Invoke(this, new ContextValueChangedEventArgs(this));
					}
				}
			}

			public Context(string name)
			{
				Name = name;
				value = null;
			}

			public event ContextValueChangedEventHandler ValueChanged;
		}

		private readonly IUIFramework2 uiFramework;
		private readonly ConcurrentDictionary<string, Context> simContexts;

		[ImportingConstructor]
		public SimGlobalContextManager([Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework)
		{
			uiFramework = componentFramework?.GetService<IUIFramework2>();
			// Local contexts exist only when the UI framework is missing; otherwise this stays
			// null and is never used.
			simContexts = uiFramework == null ? new ConcurrentDictionary<string, Context>() : null;
		}

		public IContext GetContext(string contextName)
		{
			if (uiFramework != null) return uiFramework.GetContext(contextName);
			// mock
			if (simContexts.TryGetValue(contextName, out var context)) return context;
			// GetOrAdd keeps the first context stored for a name, so concurrent callers all get
			// the same instance and its ValueChanged subscribers. A context created on the losing
			// thread is dropped.
			var newContext = new Context(contextName);
			return simContexts.GetOrAdd(contextName, newContext);
		}
	}
}
