namespace BelneVel.DraraNor.InlineForms.Interfaces
{
    using System.Collections.Generic;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Common.Technology.TechHandler2.FileWork;
    using BelneVel.VWCodeGenerator;
    using BelneVel.DraraNor.InlineForms.Configuration;
    using BelneVel.DraraNor.InlineForms.Helper;

    /// <summary>
    /// The interface for the movement classes.
    /// </summary>
    public interface IMovementBase : IIlfProvider
    {
        #region Properties

        /// <summary>
        /// Gets or sets the acceleration.
        /// </summary>
        int Acceleration { get; set; }

        /// <summary>
        /// Gets the child folds of this movement class.
        /// </summary>
        List<FoldModelFold> ChildFolds { get; }

        /// <summary>
        /// Gets a value indicating whether this "IMovementBase" is allows correction.
        /// </summary>
        bool CorrectionActivated { get; }

        /// <summary>
        /// Gets or sets the velocity at the end of a spline.
        /// </summary>
        int EndVelocity { get; set; }

        /// <summary>
        /// Gets the base number from the Basis inlineform field.
        /// </summary>
        int GetBaseNumber { get; }

        /// <summary>
        /// Gets the tool number from the tool inlineform field.
        /// </summary>
        int GetToolNumber { get; }

        /// <summary>
        /// Gets the inline form behavior.
        /// </summary>
        IBehaviorBase InlineFormBehavior { get; }

        /// <summary>
        /// Gets the krlcode generator.
        /// </summary>
        VWKrlGenerator KrlCodeGenerator { get; }

        /// <summary>
        /// Gets the message helper.
        /// </summary>
        MessageHelper MessageHelper { get; }

        /// <summary>
        /// Gets the type of the movement.
        /// </summary>
        MovementTypes MovementType { get; }

        /// <summary>
        /// Gets a value indicating whether to notfiy the parent on change.
        /// </summary>
        bool NotfiyParentOnChange { get; }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        InlineFormParameters Parameters { get; set; }

        /// <summary>
        /// Gets the parent fold.
        /// </summary>
        FoldModelFold ParentFold { get; }

        /// <summary>
        /// Gets or sets the velocity.
        /// </summary>
        int PathVelocity { get; set; }

        /// <summary>
        /// Gets or sets the touch up.
        /// </summary>
        ITouchUp TouchUp { get; set; }

        /// <summary>
        /// Gets the path velocity.
        /// </summary>
        int GetPathVelocity { get; }

        /// <summary>
        /// Gets the value of the BS-Value on the actual spline movement or the leading
        ///  movement of the actual serivo gun movement.
        /// </summary>
        /// <returns>The BS value</returns>
        int GetPlcTrigger { get; }

        /// <summary>
        /// Gets the value of the BA-Value on the actual spline movement.
        /// </summary>
        /// <returns>The value of the acceleration</returns>
        int GetAcceleration { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has changed from default to cir movement.
        /// </summary>
        /// <value><c>true</c> if this instance has changed from default to cir movement; otherwise, <c>false</c>.</value>
        bool ChangedFromDefaultToCirMovement { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the int value of the field.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value of the field.</returns>
        int GetIntFieldValue(string key);

        /// <summary>
        /// Gets the string of the field.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value of the field.</returns>
        string GetstringFieldValue(string key);

        /// <summary>
        /// Gets the field with the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The inline form base field</returns>
        IInlineFormFieldBase GetField(string key);
        #endregion
    }
}
