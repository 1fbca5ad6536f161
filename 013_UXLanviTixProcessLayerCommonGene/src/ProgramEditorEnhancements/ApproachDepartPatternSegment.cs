/*
 * Holds one segment of an approach/depart pattern: a direction-and-rotation matrix relative to a
 * reference system, plus a working length and velocity. The first assignment of DefaultLength or
 * DefaultVelocity also seeds the working Length or Velocity, and later default changes leave the
 * working values alone. A change to Length or Velocity larger than 0.0001 raises
 * LengthOrVelocityValuesChanged. LocalizedName resolves display text through a replaceable
 * localization delegate.
 */
namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements
{
    using System;

    using UX.LanviTix.ProcessLayer.Shared.Enums;

    public class ApproachDepartPatternSegment
    {
        /// <summary>
        /// A change of this size or less, such as 20 to 20.00005, raises no event, while 20 to
        /// 20.001 does.
        /// </summary>
        private const double eventHandlerThreshhold = 0.0001;

        private double defaultLength;

        private double defaultVelocity;

        /// <summary>
        /// Set after the first DefaultLength assignment, so only that first default overwrites
        /// Length.
        /// </summary>
        private bool isLengthInitialized;

        private bool isVelocityInitialized;

        private double length;

        private Func<string, string> localizationProvider;

        private TelveVo.Create3D.Matrix relativeDirectionAndRotation;

        private double velocity;

        public event EventHandler LengthOrVelocityValuesChanged;

        public double DefaultLength
        {
            get
            {
                return this.defaultLength;
            }

            set
            {
                this.defaultLength = value;
                // Seeding goes through the Length setter and can therefore raise the change event:
                // going from the initial 0 to a default of 20 exceeds the threshold.
                if (!this.isLengthInitialized)
                {
                    this.Length = value;
                    this.isLengthInitialized = true;
                }
            }
        }

        public double DefaultVelocity
        {
            get
            {
                return this.defaultVelocity;
            }

            set
            {
                this.defaultVelocity = value;
                if (!this.isVelocityInitialized)
                {
                    this.Velocity = value;
                    this.isVelocityInitialized = true;
                }
            }
        }

        public string DisplayPointName { get; set; }

        public double Length
        {
            get
            {
                return this.length;
            }

            set
            {
                var oldLength = this.length;
                this.length = value;
                // The value is stored even when the change is below the threshold, so many tiny
                // steps can add up without any event being raised.
                if (Math.Abs(oldLength - value) > eventHandlerThreshhold)
                {
                    LengthOrVelocityValuesChanged?.Invoke(this, new EventArgs());
                }
            }
        }

        public Func<string, string> LocalizationProvider
        {
            get
            {
                if (this.localizationProvider == null)
                {
                    // The default provider reads the key "ApproachDepartPatternSegment_" plus the
                    // name from the assembly resources, so Name "Goal" looks up
                    // "ApproachDepartPatternSegment_Goal".
                    this.localizationProvider =
                        name =>
                            {
                                string localizationString =
                                    UX.LanviTix.ProcessLayer.Common.General.Properties.Resources.ResourceManager
                                        .GetString($"ApproachDepartPatternSegment_{name}");
                                return localizationString;
                            };
                }

                return this.localizationProvider;
            }

            set
            {
                this.localizationProvider = value;
            }
        }

        public string LocalizedName
        {
            get
            {
                string localizedName = this.LocalizationProvider(this.Name);
                // Falls back to the raw Name when the provider returns null, empty or whitespace,
                // for example when a name has no resource entry.
                return string.IsNullOrWhiteSpace(localizedName) ? this.Name : localizedName;
            }
        }

        public string Name { get; set; }

        public TelveVo.Create3D.Matrix RelativeDirectionAndRotation
        {
            get
            {
                return this.relativeDirectionAndRotation;
            }

            set
            {
                // The direction is stored normalized.
                var direction = value.GetP();
                direction.Normalize();
                value.SetP(direction);
                this.relativeDirectionAndRotation = value;
            }
        }

        public SystemOfReference SystemOfReference { get; set; }

        public double Velocity
        {
            get
            {
                return this.velocity;
            }

            set
            {
                // Works like Length: the value is always stored, and the event fires only above
                // the threshold.
                var oldVelocity = this.velocity;
                this.velocity = value;
                if (Math.Abs(oldVelocity - value) > eventHandlerThreshhold)
                {
                    LengthOrVelocityValuesChanged?.Invoke(this, new EventArgs());
                }
            }
        }
    }
}
