/*
 * Holds the chosen transformation and the frame offsets X, Y, Z, A, B, C, and reports changes
 * through OptionsChanged with the current frame and transformation. The available transformations
 * come from a provider, with a single placeholder description when it supplies none, and the first
 * one is selected at construction. Each coordinate setter changes the shared Frame object in
 * place, then raises both the options event and a property-change notification, so subscribers
 * receive the same Frame instance each time. DoubleValidate checks text against a fixed number
 * format that does not depend on the current culture.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using Common.KinematicTransformation;
    using CoreUtil.Windows;
    using JetBrains.Annotations;

    public class TransformPositionsOptions : NotifyPropertyChanged,
                                             ITransformPositionsOptions
    {
        /// <summary>
        /// Dot as decimal separator and no group separator, so '1.5' parses and '1,5' does not,
        /// whatever the culture.
        /// </summary>
        public static readonly NumberFormatInfo ConverterNumberFormatInfo = new NumberFormatInfo { NumberDecimalSeparator = ".", NumberGroupSeparator = string.Empty };
        private ITransformationDescription selectedDescription;
        private bool silent;

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Review pending")]
        public TransformPositionsOptions([NotNull] ITransformationProvider transformationProvider)
        {
            if (transformationProvider == null)
            {
                throw new ArgumentNullException(nameof(transformationProvider));
            }

            // The list is never empty, so the selection starts at its first entry.
            this.TransformationDescriptions = EnsureDescription(transformationProvider);
            // Raises OptionsChanged through the setter, but no subscriber can be attached yet;
            // Frame is still unassigned here, so that raise carries a null frame.
            this.SelectedDescription = this.TransformationDescriptions.FirstOrDefault();
            this.Frame = new Frame(0, 0, 0, 0, 0, 0);
        }

        public event EventHandler<TransformationOptionsChangedEventArgs> OptionsChanged;

        public bool Silent
        {
            get
            {
                return this.silent;
            }

            set
            {
                // Only a real change notifies.
                if (value == this.silent)
                {
                    return;
                }

                this.silent = value;
                this.FirePropertyChanged(() => this.Silent);
            }
        }

        public bool SupportsSilentChange { get { return true; } }

        /// <summary>
        /// Setting Frame directly raises neither OptionsChanged nor a property notification; only
        /// the coordinate setters do.
        /// </summary>
        public Frame Frame { get; set; }

        public IPositionTransformation Transformation
        {
            get
            {
                // A cleared selection falls back to the default placeholder transformation.
                return this.SelectedDescription == null ? NotTransformationAvailable.DefaultTransformation : this.SelectedDescription.Transformation;
            }
        }

        public double A
        {
            get
            {
                return this.Frame.A;
            }

            set
            {
                // No equality check: assigning the same value still raises OptionsChanged, and the
                // event fires before the property notification; the same holds for every
                // coordinate setter.
                this.Update(() => { this.Frame.A = value; });
                this.FirePropertyChanged(() => this.A);
            }
        }

        public double B
        {
            get
            {
                return this.Frame.B;
            }

            set
            {
                this.Update(() => { this.Frame.B = value; });
                this.FirePropertyChanged(() => this.B);
            }
        }

        public double C
        {
            get
            {
                return this.Frame.C;
            }

            set
            {
                this.Update(() => { this.Frame.C = value; });
                this.FirePropertyChanged(() => this.C);
            }
        }

        public ITransformationDescription SelectedDescription
        {
            get
            {
                return this.selectedDescription;
            }

            set
            {
                // Reference comparison, so selecting the same description object again does
                // nothing.
                if (ReferenceEquals(value, this.selectedDescription))
                {
                    return;
                }

                this.selectedDescription = value;
                this.FirePropertyChanged(() => this.SelectedDescription);
                // Unlike Update, a cleared selection passes null rather than the default
                // transformation.
                this.RaiseOptionsChanged(this.Frame, value != null ? this.SelectedDescription.Transformation : null);
            }
        }

        public IList<ITransformationDescription> TransformationDescriptions { get; private set; }

        public double X
        {
            get
            {
                return this.Frame.X;
            }

            set
            {
                this.Update(() => { this.Frame.X = value; });
                this.FirePropertyChanged(() => this.X);
            }
        }

        public double Y
        {
            get
            {
                return this.Frame.Y;
            }

            set
            {
                this.Update(() => { this.Frame.Y = value; });
                this.FirePropertyChanged(() => this.Y);
            }
        }

        public double Z
        {
            get
            {
                return this.Frame.Z;
            }

            set
            {
                this.Update(() => { this.Frame.Z = value; });
                this.FirePropertyChanged(() => this.Z);
            }
        }

        /// <summary>
        /// propertyName is not used. NumberStyles.Float allows a sign, an exponent and surrounding
        /// white space, so ' -1e3 ' is valid. Returns null for valid text and a fixed message
        /// otherwise.
        /// </summary>
        public string DoubleValidate(string text, string propertyName)
        {
            double result;
            if (!double.TryParse(text, NumberStyles.Float, ConverterNumberFormatInfo, out result))
            {
                return "Must be a valid double";
            }

            return null;
        }

        protected virtual void RaiseOptionsChanged(Frame frame, IPositionTransformation transformation)
        {
            // Copied into a local before the null check, so an unsubscribe on another thread
            // cannot null it between the check and the call.
            EventHandler<TransformationOptionsChangedEventArgs> handler = this.OptionsChanged;
            if (handler != null)
            {
                handler(this, new TransformationOptionsChangedEventArgs(frame, transformation));
            }
        }

        private static IList<ITransformationDescription> EnsureDescription(ITransformationProvider transformationProvider)
        {
            IList<ITransformationDescription> result = transformationProvider.GetTransformationDescriptions();
            // A null or empty provider result is replaced by one placeholder, which keeps the
            // description list non-empty.
            if (result == null || result.Count == 0)
            {
                result = new ITransformationDescription[]
                             {
                                 new NotTransformationAvailable(),
                             };
            }

            return result;
        }

        private void Update(Action setter)
        {
            setter();
            // Goes through the Transformation property, so a null selection falls back to the
            // default transformation.
            this.RaiseOptionsChanged(this.Frame, this.Transformation);
        }
    }
}
