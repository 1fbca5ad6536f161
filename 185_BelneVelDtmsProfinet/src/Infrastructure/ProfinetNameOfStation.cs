/*
 * Represents a PROFINET name of station in two forms: the display name as entered and its ASCII
 * punycode form, which is what gets validated, compared and hashed. The public constructor derives
 * the punycode from a display name. FromPunycode goes the other way and decodes a display name
 * only when the punycode is valid. Equality ignores case, while CompareWithEncoding does not.
 */
using System;
using BelneVel.CoreUtil.Hashing;
using BelneVel.Dtms.Base.Resources;
using BelneVel.Dtms.Base.Topology.Infrastructure;
using BelneVel.Dtms.Base.Topology.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Profinet.Interfaces;

namespace BelneVel.Dtms.Profinet.Infrastructure
{
    public class ProfinetNameOfStation : IProfinetNameOfStation
    {
        private readonly IPunycodeTransformer transform;
        private readonly INameValidator validator;

        public ProfinetNameOfStation(string displayName) : this(new PunycodeTransformer(), new ProfinetNameValidator())
        {
            if (null == displayName)
            {
                throw new ArgumentNullException(nameof(displayName));
            }

            // GetPunyCode may already set ValidationResult; when it returns a punycode, validating
            // that punycode replaces any earlier result, so ValidationResult is always set after
            // construction.
            var punyCode = GetPunyCode(displayName);

            if(!(null == punyCode))
                ValidationResult = this.validator.ValidateStationName(punyCode);

            DisplayName = displayName;
            Punycode = punyCode;
        }

        private ProfinetNameOfStation(IPunycodeTransformer punycodeTransformer,
            INameValidator profinetNameValidator)
        {
            transform = punycodeTransformer;
            validator = profinetNameValidator;
        }

        /// <summary>
        /// Used by FromPunycode, which then fills the properties itself.
        /// </summary>
        ProfinetNameOfStation() : this(new PunycodeTransformer(),  new ProfinetNameValidator())
        {

        }

        public string DisplayName { get; private set; }

        public int CompareWithEncoding(ITopologyNameOfStation stationNameToCompare)
        {
            // An argument that is not an IProfinetNameOfStation throws InvalidCastException; null
            // compares as a null punycode, which sorts before any name. Unlike Equals, case
            // matters here.
            var toCompare = (IProfinetNameOfStation)stationNameToCompare;
            return string.Compare(Punycode, toCompare?.Punycode, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// True whenever the punycode differs from the display name, which also covers plain ASCII
        /// names with capitals: "PLC1" has punycode "plc1".
        /// </summary>
        public bool Encoded => ValidationResult.IsValid && (DisplayName != Punycode);

        public int Length => ValidationResult.IsValid ? Punycode.Length : 0;

        public ValidationResult ValidationResult { get; private set; }

        public string Punycode { get; private set; }

        public static ProfinetNameOfStation FromPunycode(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // The punycode is kept exactly as given, without lowercasing; an invalid value leaves
            // DisplayName null, so ToString then returns null.
            var profinetNameOfStation = new ProfinetNameOfStation {Punycode = value};
            profinetNameOfStation.ValidationResult = profinetNameOfStation.validator.ValidateStationName(value);

            if (profinetNameOfStation.ValidationResult.IsValid)
            {
                profinetNameOfStation.DisplayName = profinetNameOfStation.transform.DecodingAsciiToUnicode(value);
            }

            return profinetNameOfStation;
        }

        public static bool operator ==(ProfinetNameOfStation left, ProfinetNameOfStation right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ProfinetNameOfStation left, ProfinetNameOfStation right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof(ProfinetNameOfStation)) return false;
            return Equals((ProfinetNameOfStation)obj);
        }

        public override int GetHashCode()
        {
            // Lowercasing matches the case-insensitive comparison in Equals, so names differing
            // only in case hash alike.
            var seed = HashCodeBuilder.With(HashCode.Init, Punycode?.ToLowerInvariant());
            return (int)seed;
        }

        public override string ToString()
        {
            return DisplayName;
        }

        public bool Equals(ITopologyNameOfStation other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(Punycode, ((IProfinetNameOfStation)other).Punycode, StringComparison.InvariantCultureIgnoreCase);
        }
        private string GetPunyCode(string displayName)
        {
            // Three outcomes. A name without Unicode characters is only lowercased. An allowed
            // Unicode name is encoded, and an ArgumentException there gives null plus the
            // allowed-characters message. Any other name is validated unchanged and yields null,
            // leaving Punycode null.
            if (!this.transform.ContainsUnicodeCharacter(displayName))
            {
                return displayName.ToLowerInvariant();
            }

            string ascii;
            if (this.transform.AllowedEncoding(displayName))
            {
                try
                {
                    ascii = this.transform.EncodingUnicodeToAscii(displayName);
                }
                catch (ArgumentException)
                {
                    ascii = null;
                    ValidationResult = new ValidationResult(BaseWrapperDtmResources.ProfinetStationName_AllowedUnicodeCharacters);
                }
            }
            else
            {
                ValidationResult = this.validator.ValidateStationName(displayName);
                return null;
            }

            return ascii;
        }
    }
}
