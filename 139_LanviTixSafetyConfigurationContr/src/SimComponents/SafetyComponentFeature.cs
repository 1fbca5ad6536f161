/*
 * Wraps one feature of a 3D component that belongs to a safety controller and handles visibility,
 * highlight, name, position and deletion at the feature level. Setters skip when the feature is
 * missing or the value is already the same, and nothing here requests a redraw. Subclasses pass
 * the feature in through the protected constructor and can add hidden properties with
 * CreateInvisibleProperty.
 */
using System;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
    public class SafetyComponentFeature : ISafetyComponentFeature
    {

        /// <inheritdoc />
        protected SafetyComponentFeature(string controllerId, IFeature visualObject)
        {
            this.ControllerId = controllerId;
            this.VisualObject = visualObject;
        }

        /// <inheritdoc />
        public virtual void DeleteFeature()
        {
            // A null or invalid feature is left alone. VisualObject is read-only, so the reference
            // stays after deletion, unlike DeleteSimComponent on the component wrapper.
            if (this.VisualObject == null || !this.VisualObject.IsValid)
            {
                return;
            }

            this.VisualObject.Delete();
        }

        public bool IsVisible
        {
            get => this.VisualObject?.IsVisible ?? false;

            set
            {
                if (this.VisualObject == null || this.VisualObject.IsVisible == value)
                {
                    return;
                }
                this.VisualObject.IsVisible = value;
            }
        }

        public Vector3 GetPosition()
        {
            // Unguarded: needs a set VisualObject.
            return this.VisualObject.TransformationInReference.GetP();
        }

        public void SetPosition(Vector3 newPosition)
        {
            if (this.VisualObject == null || !this.VisualObject.IsValid)
            {
                return;
            }

            var featureTransformation = this.VisualObject.TransformationInReference;
            featureTransformation.SetP(newPosition);
            // Also sets the rotation to zero through SetWPR, so after a move the feature always
            // has no rotation relative to its reference.
            featureTransformation.SetWPR(new Vector3(0, 0, 0));
            this.VisualObject.TransformationInReference = featureTransformation;
        }

        public bool IsHighlighted
        {
            get => this.VisualObject?.IsHighlighted ?? false;

            set
            {
                if (this.VisualObject == null || this.VisualObject.IsHighlighted == value)
                {
                    return;
                }
                this.VisualObject.IsHighlighted = value;
            }
        }

        public string Name
        {
            // The getter has no null guard, unlike the setter.
            get => this.VisualObject.Name;

            set
            {
                if (this.VisualObject == null || !this.VisualObject.IsValid || this.VisualObject.Name == value)
                {
                    return;
                }
                this.VisualObject.Name = value;
            }
        }

        public IFeature VisualObject { get; }

        public string ControllerId { get; }

        /// <summary>
        /// Same find-or-create and hide behaviour as the component version, but it does not change
        /// any rebuild or update flags.
        /// </summary>
        private protected static IProperty CreateInvisibleProperty(string propertyName, Type propertyType, IPropertyContainer feature)
        {
            var property = feature.GetProperty(propertyName) ??
                           feature.CreateProperty(
                               propertyType,
                               PropertyConstraintType.PropertyIsNonTransient,
                               propertyName);
            property.IsVisible = false;

            return property;
        }
    }
}
