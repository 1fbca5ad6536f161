namespace BelneVel.Common.Technology.TechHandler2
{
    using System;
    using System.Collections.Generic;

    using Syritia.Components;

    using JetBrains.Annotations;

    using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;

    /// <summary>
    /// <see cref="IDataAccessProvider"/> implementation that uses routing to access data.
    /// </summary>
    public class DataAccessProvider : IDataAccessProvider
    {
        /// <summary>
        /// Name of the configuration section.
        /// </summary>
        private const string sectionName = "DataAccessRoutes";

        /// <summary>
        /// <see cref="IDataAccessProvider"/> implementations that are used to access data.
        /// </summary>
        private readonly Dictionary<string, IDataAccessProvider> sources;

        /// <summary>
        /// Contains routing from tree paths to source specific path.
        /// </summary>
        private readonly DataAccessRouting routing;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessProvider"/> class.
        /// </summary>
        /// <param name="configService">The configuration service.</param>
        /// <param name="vars">The variable provider.</param>
        public DataAccessProvider([NotNull]ISyritiaConfigurationService configService, [NotNull]IVariableProvider vars)
        {
            if (configService == null)
            {
                throw new ArgumentNullException("configService");
            }

            if (vars == null)
            {
                throw new ArgumentNullException("vars");
            }

            this.sources = new Dictionary<string, IDataAccessProvider>();
            // The "Special" source is set up only in the test constructor; a route to it from
            // configuration throws at use.
            this.sources.Add("Config", new DataSourceConfig());
            this.sources.Add("Registry", new DataSourceRegistry());
            this.sources.Add("Variables", new DataSourceVariables(vars));

            // The direct cast throws InvalidCastException if the section has another array type.
            var routes = (SyritiaComponentConfigurationListItem[])configService.ReadConfiguration(sectionName);

            if (routes == null)
            {
                // A missing section gives an empty routing, so every path except through
                // IsValueExisting throws KeyNotFoundException.
                this.routing = new DataAccessRouting();
            }
            else
            {
                this.routing = new DataAccessRouting(routes);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessProvider"/> class.
        /// </summary>
        /// <param name="routing">The routing to use.</param>
        /// <param name="vars">The variable provider.</param>
        /// <remarks>This constructor is needed for unit tests.</remarks>
        internal DataAccessProvider(DataAccessRouting routing, IVariableProvider vars)
        {
            this.sources = new Dictionary<string, IDataAccessProvider>();
            this.sources.Add("Config", new DataSourceConfig());
            this.sources.Add("Registry", new DataSourceRegistry());
            this.sources.Add("Variables", new DataSourceVariables(vars));
            this.sources.Add("Special", new DataSourceSpecial(this));
            this.routing = routing;
        }

        /// <summary>
        /// Ends the transaction.
        /// </summary>
        public void EndTransaction()
        {
            // The Variable system does not store values, and so has no
            // need to do anything for a transaction
        }

        /// <summary>
        /// Gets a value with the specified path.
        /// </summary>
        /// <param name="treePath">The tree path.</param>
        /// <returns>Value of the given path.</returns>
        public object GetValue(string treePath)
        {
            string sourceSpecificPath = this.GetSourceSpecificPath(treePath);

            return this.GetProviderForPath(treePath).GetValue(sourceSpecificPath);
        }

        /// <summary>
        /// Gets a value with the specified path.
        /// </summary>
        /// <typeparam name="T">Type to retrieve value of.</typeparam>
        /// <param name="treePath">The path.</param>
        /// <returns>Value of the given path.</returns>
        public T GetValue<T>(string treePath)
        {
            string sourceSpecificPath = this.GetSourceSpecificPath(treePath);

            return this.GetProviderForPath(treePath).GetValue<T>(sourceSpecificPath);
        }

        /// <summary>
        /// Checks if the user is allowed to read from the given path.
        /// </summary>
        /// <param name="treePath">The path to read from.</param>
        /// <returns>True, if the user may read from the given path, otherwise false.</returns>
        public bool IsCurrentUserAllowedToRead(string treePath)
        {
            string sourceSpecificPath = this.GetSourceSpecificPath(treePath);
            return GetProviderForPath(treePath).IsCurrentUserAllowedToRead(sourceSpecificPath);
        }

        /// <summary>
        /// Checks if the user is allowed to write to the given path.
        /// </summary>
        /// <param name="treePath">The path to write to.</param>
        /// <returns>True, if the user may write to the given path, otherwise false.</returns>
        public bool IsCurrentUserAllowedToWrite(string treePath)
        {
            string sourceSpecificPath = this.GetSourceSpecificPath(treePath);
            return GetProviderForPath(treePath).IsCurrentUserAllowedToWrite(sourceSpecificPath);
        }

        /// <summary>
        /// Indicates whether the specified value is existing.
        /// </summary>
        /// <param name="treePath">The path.</param>
        /// <returns>True, if the value exists, otherwise false.</returns>
        public bool IsValueExisting(string treePath)
        {
            // Only this member checks the route first; all others throw KeyNotFoundException for
            // unrouted paths.
            if (this.routing.ContainsKey(treePath))
            {
                string sourceSpecificPath = this.GetSourceSpecificPath(treePath);
                return this.GetProviderForPath(treePath).IsValueExisting(sourceSpecificPath);
            }

            return false;
        }

        /// <summary>
        /// Rolls back a transaction - Not implemented.
        /// </summary>
        public void RollbackTransaction()
        {
            // The Variable system does not store values, and so has no
            // need to do anything for a transaction
        }

        /// <summary>
        /// Starts a transaction - Not implemented.
        /// </summary>
        public void StartTransaction()
        {
            // The Variable system does not store values, and so has no
            // need to do anything for a transaction
        }

        /// <summary>
        /// Sets value of the object at the specified path.
        /// </summary>
        /// <param name="treePath">The tree path.</param>
        /// <param name="value">Value to set.</param>
        public void SetValue(string treePath, object value)
        {
            string sourceSpecificPath = this.GetSourceSpecificPath(treePath);
            this.GetProviderForPath(treePath).SetValue(sourceSpecificPath, value);
        }

        /// <summary>
        /// Subscribes for value change. This allows the mapped class to request to be
        /// informed of any changes that need to be made at the target end
        /// </summary>
        /// <param name="treePath">The path to subscribe to.</param>
        /// <param name="onChangedDelegate">The on changed delegate.</param>
        public void SubscribeForValueChange(string treePath, Action<object, object> onChangedDelegate)
        {
            string sourceSpecificPath = this.GetSourceSpecificPath(treePath);
            this.GetProviderForPath(treePath).SubscribeForValueChange(sourceSpecificPath, onChangedDelegate);
        }

        /// <summary>
        /// Allows the mapped class to stop being informed about changes at the target end
        /// </summary>
        /// <param name="treePath">The tree path.</param>
        public void UnSubscribeForValueChange(string treePath)
        {
            string sourceSpecificPath = this.GetSourceSpecificPath(treePath);
            this.GetProviderForPath(treePath).UnSubscribeForValueChange(sourceSpecificPath);
        }

        /// <summary>
        /// Gets the name of the source of a tree path.
        /// </summary>
        /// <param name="treePath">The tree path.</param>
        /// <returns>Name of the source of the given tree path.</returns>
        private static string GetSourceNameOfPath(string treePath)
        {
            treePath = treePath.Trim('/');
            // The source is the first segment of the routed path. Example:
            // "/Registry/LocalMachine/X/Y" gives "Registry". A path without an inner '/' throws.
            return treePath.Substring(0, treePath.IndexOf('/'));
        }

        /// <summary>
        /// Gets the <see cref="IDataAccessProvider"/> responsible for the specified path.
        /// </summary>
        /// <param name="treePath">The path.</param>
        /// <returns>The <see cref="IDataAccessProvider"/> responsible for the specified path.</returns>
        private IDataAccessProvider GetProviderForPath(string treePath)
        {
            // The source name comes from the routed path, not from the tree path.
            string sourceName = GetSourceNameOfPath(routing[treePath]);
            if (sources.ContainsKey(sourceName))
            {
                return sources[sourceName];
            }

            throw new InvalidOperationException("No source with name '" + sourceName + "' known.");
        }

        /// <summary>
        /// Gets the target specific path.
        /// </summary>
        /// <param name="treePath">The path.</param>
        /// <returns>The target specific path of the given path.</returns>
        private string GetSourceSpecificPath(string treePath)
        {
            string path = this.routing[treePath];

            path = path.Trim('/');

            int index = path.IndexOf('/');
            // The rest keeps its leading '/'. Example: "/Variables/$OV_PRO/" gives "/$OV_PRO".
            // With no '/', index is -1 and Substring throws.
            path = path.Substring(index, path.Length - index);

            return path;
        }
    }
}
