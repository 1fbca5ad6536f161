/*
 * Supplies a fixed set of three position transformations, tool, base and world, each paired with a
 * localized display name. The list is built once in the constructor and is never rebuilt. Sessions
 * carry no state: every session is an EmptySession with nothing to dispose and no error message.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.EditorsAdapter.Common.Properties;
using System;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
    public class DefaultTransformationProvider : ITransformationProvider
    {
        private readonly IList<ITransformationDescription> descriptions;

        public DefaultTransformationProvider()
        {
            // The list order is the order callers receive; each entry pairs a resource string with
            // a new transformation instance.
            descriptions = new List<ITransformationDescription>
                               {
                                   new TransformationDescription(Resources.MoveCartesianTool, new ToolTransformation()),
                                   new TransformationDescription(Resources.MoveCartesianBase, new BaseTransformation()),
                                   new TransformationDescription(Resources.MoveCartesianWorld, new WorldTransformation())
                               };
        }

        /// <summary>
        /// Returns the field itself, so a caller that adds or removes entries changes what every
        /// later caller sees.
        /// </summary>
        public IList<ITransformationDescription> GetTransformationDescriptions()
        {
            return this.descriptions;
        }

        /// <summary>
        /// The file path is ignored and every call creates a new EmptySession.
        /// </summary>
        public ITransformationSession CreateSession(string filePath)
        {
            return new EmptySession();
        }

        private class TransformationDescription : ITransformationDescription
        {
            /// <summary>
            /// Both arguments are required; a null argument throws ArgumentNullException before any
            /// property is set.
            /// </summary>
            internal TransformationDescription([NotNull] string displayName, [NotNull] IPositionTransformation transformation)
            {
                if (displayName == null)
                {
                    throw new ArgumentNullException("displayName");
                }

                if (transformation == null)
                {
                    throw new ArgumentNullException("transformation");
                }

                DisplayName = displayName;
                Transformation = transformation;
            }

            public string DisplayName { get; private set; }

            public IPositionTransformation Transformation { get; private set; }
        }

        /// <summary>
        /// Dispose does nothing and ErrorMessage is always null.
        /// </summary>
        private class EmptySession : ITransformationSession
        {
            public void Dispose()
            {
            }

            public string ErrorMessage
            {
                get { return null; }
            }
        }
    }
}
