/*
 * Pairs an analyser result type with a display name that the constructor picks once. Primary types
 * map to resource strings and additional types to fixed literals, and any value without a case in
 * the chosen mapping gives "? ? ?".
 */
using BelneVel.Krl2.Analysers;

namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    public class TypeViewModel
    {
        public TypeViewModel(AnalyserResultType value, bool primary = true)
        {
            Value = value;

            // The flag picks the mapping, not the value: new TypeViewModel(AnalyserResultType.Red)
            // uses ConvertPrimary, which has no Red case, so Name becomes "? ? ?"; passing false
            // gives "Rot".
            Name = primary ? ConvertPrimary(value) : ConvertAdditional(value);
        }

        public string Name { get; private set; }

        public AnalyserResultType Value { get; private set; }

        public string ConvertPrimary(AnalyserResultType value)
        {
            switch(value)
            {
                case AnalyserResultType.Error:
                {
                    return Properties.Resources.Error;
                }
                case AnalyserResultType.Warning:
                {
                    return Properties.Resources.Warning;
                }
                case AnalyserResultType.Information:
                {
                    return Properties.Resources.Information;
                }
                case AnalyserResultType.Suggestion:
                {
                    return Properties.Resources.Suggestion;
                }
                case AnalyserResultType.None:
                {
                    return Properties.Resources.None;
                }
            }

            return "? ? ?";
        }

        /// <summary>
        /// These three names come from literals rather than Properties.Resources.
        /// </summary>
        private string ConvertAdditional(AnalyserResultType value)
        {
            switch (value)
            {
                case AnalyserResultType.Transparent:
                {
                    return "Transparent";
                }
                case AnalyserResultType.Red:
                {
                    return "Rot";
                }
                case AnalyserResultType.Off:
                {
                    return "Aus";
                }
            }

            return "? ? ?";
        }
    }
}
