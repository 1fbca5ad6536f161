/*
 * Presents a resource list description to scripts as an enumerable of ScriptingResource wrappers,
 * indexable by position or by display name. Each access builds new wrappers around the list's
 * current Items, and nothing is cached between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
    internal class ScriptingResourceList : ScriptingObject, IScriptingResourceList
    {
        public ScriptingResourceList([NotNull] IContainer container, [NotNull] IResourceListDescription resourceList)
            : base(container, resourceList)
        {
            if (resourceList == null)
            {
                throw new ArgumentNullException(nameof(resourceList));
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IScriptingResource> GetEnumerator()
        {
            return ResourceList.Items.Select(x => new ScriptingResource(Container, x)).GetEnumerator();
        }

        public string Name => ResourceList.DisplayName;

        /// <summary>
        /// The position goes straight to Items without the ScriptException check that the name
        /// indexer performs.
        /// </summary>
        public IScriptingResource this[int index] => new ScriptingResource(Container, ResourceList.Items[index]);

        public IScriptingResource this[string name]
        {
            get
            {
                // Only the display name is compared, and the first matching element wins when
                // several share a name.
                var element = ResourceList.Items.FirstOrDefault(x => x.DisplayName == name);

                if (element == null)
                {
                    throw new ScriptException($"An element with the name '{name}' could not be found in the list '{Name}'.");
                }

                return new ScriptingResource(Container, element);
            }
        }

        /// <summary>
        /// Taken from the description's MaxCount, not counted from Items.
        /// </summary>
        public int Count => ResourceList.MaxCount;

        protected IResourceListDescription ResourceList => (IResourceListDescription)OriginalObject;
    }
}
