/*
 * Holds the two dialog fields as editable text for binding, starting from nullable numbers. A null
 * number becomes an empty string, and any other number is formatted with the current UI culture.
 * Each setter raises a change notification only when the text actually differs.
 */
using System.Globalization;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.CatalogEditor.Gui.SetProperties
{
    public class SetKrc5SpecificPropertiesDialogViewModel : NotifyPropertyChanged
    {
        private string rampStopTimeWithBrake;
        private string swbTrqFactor;

        public SetKrc5SpecificPropertiesDialogViewModel(double? rampStopTimeWithBrake, double? swbTrqFactor)
        {
            // For example, 2.5 under a German UI culture becomes "2,5".
            RampStopTimeWithBrake = rampStopTimeWithBrake.HasValue ? rampStopTimeWithBrake.Value.ToString(CultureInfo.CurrentUICulture) : string.Empty;
            SwbTrqFactor = swbTrqFactor.HasValue ? swbTrqFactor.Value.ToString(CultureInfo.CurrentUICulture) : string.Empty;
        }

        public string RampStopTimeWithBrake
        {
            get { return rampStopTimeWithBrake; }
            set
            {
                // Equal text returns early, so bindings are not notified when nothing changed.
                if (value == rampStopTimeWithBrake)
                {
                    return;
                }

                rampStopTimeWithBrake = value;
                FirePropertyChanged(() => RampStopTimeWithBrake);
            }
        }

        public string SwbTrqFactor
        {
            get { return swbTrqFactor; }
            set
            {
                if (value == swbTrqFactor)
                {
                    return;
                }

                swbTrqFactor = value;
                FirePropertyChanged(() => SwbTrqFactor);
            }
        }
    }
}
