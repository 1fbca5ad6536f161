/*
 * Holds one row of the printout: either a caption or a description and value pair, with flags for
 * main headings and page breaks, plus an optional number. Caption constructors chain down to the
 * single-string one, which marks the row as a main caption. Value constructors build the printed
 * text from parameter objects, turning enum values into their label and attaching units.
 */
namespace BelneVel.SafetyConfig.WorkVisualImpl.Print.Model
{
    using BelneVel.CoreUtil.Attributes;
    using BelneVel.SafetyConfig.ViewModel.MachineDataModel;
    using BelneVel.SafetyConfig.ViewModel.Helpers;
    using BelneVel.SafetyConfig.ViewModel.ValueData;
    using BelneVel.Interfaces.Safety;

    [ExcludeFromAutomaticTest]
    public class PrintItem
    {
        public PrintItem(string caption)
        {
            this.IsCaption = true;
            this.Description = caption;
            this.IsMainCaption = true;
        }

        /// <summary>
        /// Keeps the caption flag set by the base constructor but lets the caller mark the row as a
        /// sub-caption. The factories do this for axis, space and tool names.
        /// </summary>
        public PrintItem(string caption, bool isMainCaption): this(caption)
        {
            this.IsMainCaption = isMainCaption;
            this.Description = caption;
        }

        public PrintItem(string caption, bool isMainCaption, string value): this(caption, isMainCaption)
        {
            this.Value = value;
        }

        /// <summary>
        /// Chosen over the int overload when the third argument is a bool. The report's declaration
        /// caption uses it to force a page break.
        /// </summary>
        public PrintItem(string caption, bool isMainCaption, bool breakPageBefore) : this(caption, isMainCaption)
        {
            this.BreakPageBefore = breakPageBefore;
        }

        public PrintItem(string caption, bool isMainCaption, int captionNumber, string value)
            : this(caption, isMainCaption, captionNumber)
        {
            this.Value = value;
        }

        public PrintItem(string caption, bool isMainCaption, int captionNumber)
            : this(caption, isMainCaption)
        {
            this.CaptionNumber = captionNumber;
        }

        /// <summary>
        /// A plain description and value row; IsCaption, IsMainCaption and CaptionNumber keep their
        /// defaults of false and 0.
        /// </summary>
        public PrintItem(string description, string value)
        {
            this.Description = description;
            this.Value = value;
        }

        /// <summary>
        /// Uses the parameter's own label as the description. A null parameter throws
        /// NullReferenceException here.
        /// </summary>
        public PrintItem(IValueData parameterValue) : this(parameterValue.Label, parameterValue)
        {
        }

        public PrintItem(string description, IValueData parameterValue)
        {
            this.Description = description;
            // Enum parameters print their current option's label. All others print the current
            // value, with the unit attached through FormatHelpers.ConcatTextUnit when one is set.
            if (parameterValue is EnumValueData)
            {
                var enumData = parameterValue as EnumValueData;
                this.Value = enumData.CurrentEnumValue.Label;
            }
            else
            {
                this.Value = string.IsNullOrEmpty(parameterValue.Unit)
                    ? parameterValue.CurrentValue
                    : FormatHelpers.ConcatTextUnit(parameterValue.CurrentValue, parameterValue.Unit);
            }

            this.IsCaption = false;
        }
        public PrintItem(MachineDataDisplayValue parameterValue)
        {
            this.Description = parameterValue.Label;
            this.Value = parameterValue.CurrentValue;
            this.IsCaption = false;
        }

        public bool BreakPageBefore { get; protected set; }
        /// <summary>
        /// Stays 0 unless a numbering constructor sets it; the factories number from 1.
        /// </summary>
        public int CaptionNumber { get; }
        public string Description { get; }
        public bool IsCaption { get; }

        public bool IsMainCaption { get; }

        public string Value { get; }
    }
}
