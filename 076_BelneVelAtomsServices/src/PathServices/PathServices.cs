/*
 * Exposes an IPath with its motion nodes and its add-ax marking behind the path services
 * interface, rejecting null arguments at construction.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Path;
using BelneVel.AtomsServices.ExtensionMethods;
using System;

namespace BelneVel.AtomsServices.PathServices
{
    public class PathServices : AtomsServicesInterfaces.PathServices.IPathServices
    {
        private readonly IPath path;

        /// <summary>
        /// Throws ArgumentNullException when objStore or path is null, although only path is kept.
        /// </summary>
        public PathServices(IObjectStore objStore, IPath path)
        {
            if (objStore == null)
            {
                throw new ArgumentNullException("objStore");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            this.path = path;
        }

        public IPath Path
        {
            get
            {
                return this.path;
            }
        }

        /// <summary>
        /// Both getter and setter forward to the IsAddAxPath and MarkAsAddAxPath extension methods
        /// on the wrapped path.
        /// </summary>
        [Obsolete("Use extension methods MarkAsAddAxPath and IsAddAxPath instead.")]
        public bool AddAxPath
        {
            get
            {
                return this.path.IsAddAxPath();
            }
            set
            {
                this.path.MarkAsAddAxPath(value);
            }
        }

        public IDomainObjectList<IMotionNode> MotionNodes
        {
            get
            {
                return this.path.MotionNodes;
            }
        }
    }
}
