// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>A feature of a node's feature tree (frame, block, sphere, geometry ...).</summary>
    public partial interface IFeature : IVisualObject
    {
        /// <summary>The root feature of the tree this feature belongs to.</summary>
        IFeature RootFeature { get; }

        /// <summary>The feature's child features.</summary>
        IList<IFeature> Children { get; }

        /// <summary>The nodes that show this feature.</summary>
        IList<ISimNode> NodeInstances { get; }

        /// <summary>Adds a child feature of the given kind.</summary>
        T CreateFeature<T>() where T : IFeature;

        void SetName(string name);

        /// <summary>Sets several properties at once (name, value), rebuilding once.</summary>
        void SetPropertyValues(IEnumerable<Tuple<string, object>> values);

        void Delete();

        void BeginChangeBatch();

        void EndChangeBatch();
    }
}
