/*
 * Keeps one technology instance per simulation context, creating it on first request and removing
 * and disposing it when that context raises Destroyed. The generic subclass creates T through its
 * parameterless constructor and takes the technology name from Technology.GetNameByType, resolved
 * once.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Landalia.TechnologyCore;

namespace LanviTix.Programming.TechnologyCore
{
    public abstract class SimTechnologyProvider<T> : SimTechnologyProvider, ISimTechnologyTypeInitializer
        where T : ITechnology
    {
        /// <summary>
        /// Computed on first access to TechnologyName. With Lazy's default mode, an exception
        /// thrown by ComputeName is cached and rethrown on every later access.
        /// </summary>
        private readonly Lazy<string> name;

        protected SimTechnologyProvider()
        {
            this.name = new Lazy<string>(ComputeName);
        }

        public Type TechnologyType => typeof(T);

        private string ComputeName()
        {
            var technologyName = Technology.GetNameByType(TechnologyType);
            if (string.IsNullOrWhiteSpace(technologyName))
            {
                throw new InvalidOperationException(
                    $"Override the TechnologyName property or decorate the type {TechnologyType.FullName} with the TechnologyNameAttribute.");
            }

            return technologyName;
        }

        public virtual void InitializeTechnologyType()
        {
            // Forces T's static constructor to run now instead of on first use of the type.
            RuntimeHelpers.RunClassConstructor(TechnologyType.TypeHandle);
        }

        public override string TechnologyName => this.name.Value;

        protected override ITechnology CreateTechnology(ISimTechnologyContext context)
        {
            // The context is ignored, and T needs a public parameterless constructor.
            return Activator.CreateInstance<T>();
        }
    }

    public abstract class SimTechnologyProvider : ISimTechnologyProvider
    {
        private readonly Dictionary<ISimTechnologyContext, ITechnology> technologies =
            new Dictionary<ISimTechnologyContext, ITechnology>();

        public abstract string TechnologyName { get; }

        protected abstract ITechnology CreateTechnology(ISimTechnologyContext context);

        public virtual ITechnology GetTechnology(ISimTechnologyContext context)
        {
            return this.technologies.TryGetValue(context, out ITechnology technology)
                ? technology
                : CreateInternal(context);
        }

        protected virtual void RemoveTechnology(ISimTechnologyContext context)
        {
            if (this.technologies.TryGetValue(context, out ITechnology technology))
            {
                (technology as IDisposable)?.Dispose();
                this.technologies.Remove(context);
            }
        }

        private ITechnology CreateInternal(ISimTechnologyContext context)
        {
            var technology = CreateTechnology(context);

            if (technology != null)
            {
                // Null results are not stored, so CreateTechnology runs again on the next request.
                // Destroyed is subscribed only when an instance is stored, which gives one handler
                // per context.
                this.technologies.Add(context, technology);
                context.Destroyed += OnContextDestroyed;
            }

            return technology;
        }

        private void OnContextDestroyed(object sender, EventArgs e)
        {
            if (sender is ISimTechnologyContext context)
            {
                // The hook runs before removal, so an override still finds the context's
                // technology through GetTechnology.
                context.Destroyed -= OnContextDestroyed;
                OnContextDestroyedOverride(context);
                RemoveTechnology(context);
            }
        }

        protected virtual void OnContextDestroyedOverride(ISimTechnologyContext context)
        {
        }
    }
}
