/*
 * Carries a change to a spline block's element list: the block, which must not be null, and the
 * added and removed elements. A null added or removed argument becomes an empty sequence, so
 * handlers can enumerate both without null checks.
 */
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SplineBlockElementChangedEventArgs : EventArgs {
        public SplineBlockElementChangedEventArgs([NotNull] ISplineBlockInlineForm block,
                                                  [CanBeNull] IEnumerable<ISplineBlockElement> addedElements,
                                                  [CanBeNull] IEnumerable<ISplineBlockElement> removedElements) {
            if (block == null) {
                throw new ArgumentNullException(nameof(block));
            }
            BlockInlineForm = block;
            AddedElements = addedElements ?? Enumerable.Empty<ISplineBlockElement>();
            RemovedElements = removedElements ?? Enumerable.Empty<ISplineBlockElement>();
        }

        [NotNull]
        [ItemNotNull]
        public IEnumerable<ISplineBlockElement> AddedElements { get; }

        [NotNull]
        public ISplineBlockInlineForm BlockInlineForm { get; }

        [NotNull]
        [ItemNotNull]
        public IEnumerable<ISplineBlockElement> RemovedElements { get; }
    }
}
