using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;

namespace BelneVel.TransformationService
{
    /// <summary>
    /// Outcome reported when a transformation finishes.
    /// </summary>
    public enum TransformationResult
    {
        /// <summary>
        /// Unknown is the first member, so a result that was never set reads as Unknown.
        /// </summary>
        Unknown,
        Skipped,
        Success,
        Canceled,
        Error,

        /// <summary>The scripting API's name for <see cref="Success"/>.</summary>
        Successful = Success
    }

    /// <summary>
    /// Provides methods for project transformation including the lifecycle management, calculation of online updates and rule validation.
    /// </summary>
    public interface ITransformationService
    {
        /// <summary>
        /// Progress, start and finish are reported through events. Subscribe before calling
        /// TransformProject.
        /// </summary>
        event ProgressChangedEventHandler ProgressChanged;
        event EventHandler<TransformationFinishedEventArgs> TransformationFinished;
        event EventHandler TransformationStarted;

        /// <summary>
        /// Calculates the values of the generated variables for online updates.
        /// </summary>
        /// <param name="sourceWithSymbols">the domain objects with generated variables</param>
        [MustUseReturnValue]
        OnlineUpdates CalculateValuesForGeneratedVariablesFor(
            [NotNull] IEnumerable<IDomainObject> sourceWithSymbols);

        /// <summary>
        /// Asks a running transformation to stop. The outcome appears as Canceled in the finished
        /// event.
        /// </summary>
        void CancelTransformProject();

        /// <summary>
        /// Applies the culture to the calling thread.
        /// </summary>
        void SetThreadCulture();

        /// <summary>
        /// Transforms the source model to the physical model, builds packages and validates the rules.
        /// </summary>
        void TransformProject();

        /// <summary>
        /// Transforms the source model to the physical model, builds packages and validates the rules.
        /// </summary>
        /// <param name="suppressPackageBuilding">indicates that the package building should be omitted</param>
        void TransformProject(bool suppressPackageBuilding);

        /// <summary>
        /// Transforms the source model to the physical model, builds packages and validates the rules.
        /// </summary>
        /// <param name="controllersToTransform">the controllers to be transformed</param>
        /// <param name="suppressPackageBuilding">indicates that the package building should be omitted</param>
        void TransformProject(IList<IDeviceController> controllersToTransform, bool suppressPackageBuilding);

        /// <summary>
        /// Also allows skipping the rule checks.
        /// </summary>
        void TransformProject(IList<IDeviceController> controllersToTransform, bool suppressPackageBuilding,
                              bool suppressRuleValidation);

        /// <summary>
        /// Transforms the source model to the physical model, conditionally builds packages and conditionally validates the rules.
        /// </summary>
        /// <param name="transformationData">the transformation data</param>
        void TransformProject(ITransformationData transformationData);
    }
}
