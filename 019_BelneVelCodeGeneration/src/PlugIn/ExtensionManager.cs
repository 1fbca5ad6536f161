/*
 * Combines several plug-in sources behind the same interface. Each registered source is stored
 * with a calling mode, and the aggregate members ask every source and merge or rank the answers.
 * Model returns the first item after sorting the models that sources supply. PostProcessors and
 * GetTransformer concatenate and sort, and setting Profile pushes that value to every source
 * registered at that moment. Sources added after that do not get the profile until it is assigned
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.CodeGeneration.PlugIn
{
    /// <summary>
    /// A manager class for an extending composite pattern. Supports chaining of several extensions. 
    /// </summary>
    public class ExtensionManager : IPlugInSource
    {
        #region Private Fields...

        /// <summary>
        /// The key is the source and the value is its calling mode; a duplicate key is rejected by
        /// Add.
        /// </summary>
        private readonly Dictionary<IPlugInSource, CallingMode> extensions;

        /// <summary>
        /// Model's error message reads this, so Profile must be set before Model is read when no
        /// source supplies a model.
        /// </summary>
        private ITransformationProfile profile;
        
        #endregion

        #region Constuctor...

        public ExtensionManager()
        {
            extensions = new Dictionary<IPlugInSource, CallingMode>();
        }

        #endregion

        #region Public Properties...

        /// <summary>
        /// The number of sources currently handled.
        /// </summary>
        public int Count
        {
            get { return extensions.Count; }
        }

        /// <summary>
        /// Gets all the sources.
        /// </summary>
        public IEnumerable<IPlugInSource> Extensions
        {
            get { return extensions.Keys; }
        }

        /// <see cref="IPlugInSource.Model" />
        /// <exception cref="ExtensionException">Thrown if there was no source supporting any model.</exception>
        public IPlatformModel Model
        {
            get
            {
                // Returns null when no source yields a model, which leads to the exception below.
                IPlatformModel model = FindWithHighestPrio<IPlatformModel>();

                if (model == null)
                {
                    throw new ExtensionException(
                        string.Format("Not any extension has a Model for a Profile with ControllerType={0}, ControllerVersion={1} and Strategy={2}.", profile.ControllerType, profile.ControllerVersion, profile.Strategy));
                }

                return model;
            }
        }

        /// <see cref="IPlugInSource.PostProcessors" />
        public IList<IPostProcessor<IPlatformModel>> PostProcessors
        {
            get
            {
                var postProcessors = new List<IPostProcessor<IPlatformModel>>();
                foreach (IPlugInSource source in extensions.Keys)
                {
                    postProcessors.AddRange(source.PostProcessors);
                }

                // Sorts the merged list as a whole with the default comparer, so the element type
                // must be comparable and the order ignores which source an item came from.
                postProcessors.Sort();

                return postProcessors;
            }
        }

        /// <see cref="IPlugInSource.Profile" />
        public ITransformationProfile Profile
        {
            get { return profile; }
            set
            {
                profile = value;
                // Sources added later miss this assignment.
                foreach (IPlugInSource source in extensions.Keys)
                {
                    source.Profile = profile;
                }
            }
        }

        #endregion

        #region Public Methods...

        public void Add(IPlugInSource extension)
        {
            // The single-argument overload registers the source with Async mode.
            Add(extension, CallingMode.Async);
        }

        public CallingMode GetMode(IPlugInSource extension)
        {
            // An unregistered source also reports Async, the same as the default used by Add.
            return extensions.ContainsKey(extension) ? extensions[extension] : CallingMode.Async;
        }

        /// <summary>
        /// Adds an <see cref="IPlugInSource"/> to this instance.
        /// </summary>
        /// <param name="extension"><see cref="IPlugInSource"/> that gets added to the managed extensions.</param>
        public void Add(IPlugInSource extension, CallingMode mode)
        {
            if (extension == null)
            {
                throw new ArgumentNullException("extension");
            }

            // Adding the same instance twice throws instead of overwriting its mode.
            if (extensions.ContainsKey(extension))
            {
                throw new ArgumentException("Extension was already added.", "extension");
            }
            extensions.Add(extension, mode);
        }

        /// <see cref="IPlugInSource.GetTransformer{TFrom}" />
        public IList<ITransformer<T, IPlatformModel>> GetTransformer<T>()
        {
            var transformers = new List<ITransformer<T, IPlatformModel>>();
            foreach (IPlugInSource source in extensions.Keys)
            {
                List<ITransformer<T, IPlatformModel>> subList = source.GetTransformer<T>().ToList();
                // Sorted only within each source; the blocks of different sources keep the
                // dictionary's key order, unlike PostProcessors.
                subList.Sort();
                transformers.AddRange(subList);
            }

            return transformers;
        }

        #endregion

        #region Private Methods...

        private static T GetFromExtension<T>(IPlugInSource source)
            where T : class
        {
            // Only IPlatformModel is supported; any other T yields null, so FindWithHighestPrio
            // then returns null.
            if (typeof(T) == typeof(IPlatformModel))
            {
                return source.Model as T;
            }

            return null;
        }

        private T FindWithHighestPrio<T>()
            where T : class
        {
            var items = new List<T>();
            foreach (IPlugInSource source in extensions.Keys)
            {
                T item = GetFromExtension<T>(source);
                if (item != null)
                {
                    items.Add(item);
                }
            }

            if (items.Count > 0)
            {
                // The "highest priority" item is whichever one the default comparer places first.
                items.Sort();
                return items[0];
            }

            return null;
        }

        /// <summary>
        /// Gets the transformers of all managed extensions.
        /// </summary>
        /// <returns>The transformers of all managed extensions.</returns>
        public IEnumerable<ITransformer<T, IPlatformModel>> GetTransformers<T>()
        {
            // A lazy variant that neither materializes nor sorts, so its order is the raw
            // per-source order.
            return Extensions.SelectMany(extension => extension.GetTransformer<T>());
        }

        #endregion
    }
}
