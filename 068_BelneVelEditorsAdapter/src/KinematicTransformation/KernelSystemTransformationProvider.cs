/*
 * Offers three Cartesian move transformations (tool, base and world) under resource display names,
 * and hands out sessions that feed them. The transformation objects and their description list are
 * created once per provider and then reused. CreateSession builds a directory session for the file
 * and a fresh kernel system, wraps them in a KernelSystemSession and points all three
 * transformations at it. The transformations only see the latest session, so creating a second
 * session redirects them away from the first.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;
using BelneVel.EditorsAdapter.Common.Properties;

namespace BelneVel.EditorsAdapter.KinematicTransformation
{
    /// <summary>
    ///     A sample implementation of a list of transformations that convert between all available coordinate systems.
    /// </summary>
    public class KernelSystemTransformationProvider : ITransformationProvider
    {
        private readonly IMadaDirectoryProvider madaDirectoryProvider;
        private readonly IList<ITransformationDescription> descriptions;

        private readonly KernelToolTransformation toolTransformation;
        private readonly KernelBaseTransformation baseTransformation;
        private readonly KernelWorldTransformation worldTransformation;

        /// <summary>
        /// Immutable pairing of a display name with a transformation; both are required and checked
        /// for null.
        /// </summary>
        private class TransformationDescription : ITransformationDescription
        {
            internal TransformationDescription([NotNull] string displayName,
                [NotNull] IPositionTransformation transformation)
            {
                if (displayName == null)
                    throw new ArgumentNullException(nameof(displayName));
                if (transformation == null)
                    throw new ArgumentNullException(nameof(transformation));

                this.DisplayName = displayName;
                this.Transformation = transformation;
            }

            public string DisplayName { get; private set; }
            public IPositionTransformation Transformation { get; private set; }
        }

        public KernelSystemTransformationProvider([NotNull] IMadaDirectoryProvider madaDirectoryProvider)
        {
            if (madaDirectoryProvider == null)
                throw new ArgumentNullException(nameof(madaDirectoryProvider));

            this.madaDirectoryProvider = madaDirectoryProvider;

            this.toolTransformation = new KernelToolTransformation();
            this.baseTransformation = new KernelBaseTransformation();
            this.worldTransformation = new KernelWorldTransformation();

            // Callers get the descriptions back in this order: tool, base, world.
            this.descriptions = new List<ITransformationDescription>
            {
                new TransformationDescription(Resources.MoveCartesianTool, toolTransformation),
                new TransformationDescription(Resources.MoveCartesianBase, baseTransformation),
                new TransformationDescription(Resources.MoveCartesianWorld, worldTransformation)
            };
        }

        #region ITransformationProvider Members

        public IList<ITransformationDescription> GetTransformationDescriptions()
        {
            // The same list instance is returned on every call, so a change made to it by one
            // caller is visible to the next.
            return descriptions;
        }

        public ITransformationSession CreateSession(string filePath)
        {
            var madaSession = madaDirectoryProvider.CreateSession(filePath);
            // Each session gets its own kernel system from the factory. A directory that fails to
            // yield a transformation still produces a session, with its ErrorMessage set.
            var session = new KernelSystemSession(KernelSystem.KernelSystemFactory.CreateKernelSystem(), madaSession);
            // All three transformations share one CurrentSession, replacing whatever session they
            // used before.
            toolTransformation.CurrentSession = session;
            baseTransformation.CurrentSession = session;
            worldTransformation.CurrentSession = session;
            return session;
        }
        #endregion
    }
}
