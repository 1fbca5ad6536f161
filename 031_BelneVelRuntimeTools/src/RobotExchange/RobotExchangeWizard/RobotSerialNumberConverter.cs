using System;
using System.Globalization;
using System.Windows.Data;
using BelneVel.RuntimeTools.RobotExchange.Interfaces;

namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard
{
    //This converter is used to convert a serial number back into a robot name.
    public class RobotSerialNumberConverter : IValueConverter
    {
        /// <summary>
        /// When nothing has been assigned, SerialNumberConverterServiceMock is used.
        /// </summary>
        private IRobotExchangeSerialNumber robotExchangeService;
        internal IRobotExchangeSerialNumber RobotExchangeService
        {
            private get
            {
                if (this.robotExchangeService == null)
                {
                    this.robotExchangeService = new SerialNumberConverterServiceMock();
                }

                return this.robotExchangeService;
            }

            set
            {
                this.robotExchangeService = value;
            }
        }

        #region IValueConverter Members

        /// <summary>
        ///     Does not convert; the binding keeps its current value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">A type.</param>
        /// <param name="parameter">A object.</param>
        /// <param name="culture">A culture info.</param>
        /// <returns>
        ///     Binding.DoNothing.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way from target to source: the bound source value is never pushed into the
            // target.
            return Binding.DoNothing;
        }

        /// <summary>
        ///     Convert a serial number to the matching robot name.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="targetType">
        ///     A type.
        /// </param>
        /// <param name="parameter">
        ///     A object.
        /// </param>
        /// <param name="culture">
        ///     A culture info.
        /// </param>
        /// <returns>
        ///     The robot name if one is known, otherwise the serial number.
        /// </returns>
        public object ConvertBack(object serialNumber, Type targetType, object parameter, CultureInfo culture)
        {
            if (serialNumber == null)
            {
                return null;
            }

            // Any value is turned into text with ToString before lookup.
            string changeRobotNameIfExist = this.RobotExchangeService.GetExchangeRobot(serialNumber.ToString());

            if (!string.IsNullOrEmpty(changeRobotNameIfExist))
            {
                return changeRobotNameIfExist;
            }

            // Unknown serial numbers are returned unchanged as the original object, not as a
            // string.
            return serialNumber;
        }
        #endregion
    }
}
