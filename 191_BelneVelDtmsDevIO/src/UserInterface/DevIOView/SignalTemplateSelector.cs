/*
 * Picks one of six externally set data templates for a signal, based on its data type, its
 * direction and its digital flag.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using BelneVel.Dtms.Common.Xml.FDTDevIOChannelParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.DevIO.UserInterface.DevIOView
{
    public class SignalTemplateSelector : DataTemplateSelector
    {
        public DataTemplate BooleanInputTemplate { get; set; }
        public DataTemplate BooleanOutputTemplate { get; set; }

        public DataTemplate DigitalInputTemplate { get; set; }
        public DataTemplate DigitalOutputTemplate { get; set; }

        public DataTemplate AnalogOutputTemplate { get; set; }
        public DataTemplate AnalogInputTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any item that is not a Signal throws InvalidCastException at this cast.
            Signal signal = (Signal)item;
            // BOOL is tested first, so a BOOL input gets BooleanInputTemplate even when IsDigital
            // is also true; a template property that was never set returns null.
            if (signal.DataType == iecDataType.BOOL && signal.SignalType == signalType.input)
            {
                return BooleanInputTemplate;
            }

            if (signal.DataType == iecDataType.BOOL && signal.SignalType == signalType.output)
            {
                return BooleanOutputTemplate;
            }

            // For non-BOOL signals the direction and the digital flag decide; for example, an
            // output with IsDigital false gets AnalogOutputTemplate.
            if (signal.SignalType == signalType.input && signal.IsDigital == true)
            {
                return DigitalInputTemplate;
            }

            if (signal.SignalType == signalType.output && signal.IsDigital == true)
            {
                return DigitalOutputTemplate;
            }

            if (signal.SignalType == signalType.input && signal.IsDigital == false)
            {
                return AnalogInputTemplate;
            }

            if (signal.SignalType == signalType.output && signal.IsDigital == false)
            {
                return AnalogOutputTemplate;
            }

            // Reached only when none of the pairs matched, such as a direction other than input or
            // output.
            throw new ArgumentException("Value");
        }
    }
}
