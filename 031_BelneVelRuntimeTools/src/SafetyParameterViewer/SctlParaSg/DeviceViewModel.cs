/*
 * Represents the single device of an SctlParaSg file, taking everything from an
 * IParameterValueService rather than from deserialized records. The CRC and its formatted text are
 * read once in the constructor. The parameter rows are built on first access of Parameters: each
 * value the service lists is paired with its parameter info, then the rows are ordered by that
 * info's index.
 */
using System.Collections.Generic;
using BelneVel.SafetyConfig.Common.DirectoryResource;
using BelneVel.SafetyConfig.ParameterService.ParameterValue;
using System;
using System.ComponentModel;
namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlParaSg
{
    public class DeviceViewModel : INotifyPropertyChanged
    {
        #region fields

        private readonly IParameterValueService parameterValueService;
        private List<ParameterViewModel> parameters;

        #endregion

        #region constructors

        public DeviceViewModel(IParameterValueService parameterValueService)
        {
            if (parameterValueService == null)
            {
                throw new System.ArgumentNullException("parameterValueService");
            }

            this.parameterValueService = parameterValueService;

            this.Crc = (uint)this.parameterValueService.GetParameterCrc();
            this.CrcFormatted = this.parameterValueService.GetParameterCrcFormatted();
        }

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region properties

        /// <summary>
        /// Plain auto-properties, so assigning Crc or CrcFormatted later raises no PropertyChanged.
        /// </summary>
        public uint Crc { get; set; }

        public string CrcFormatted { get; set; }

        public List<ParameterViewModel> Parameters
        {
            get
            {
                if (this.parameters == null)
                {
                    this.parameters = new List<ParameterViewModel>();

                    foreach (var value in this.parameterValueService.GetAllParameters())
                    {
                        // Looks up the info by the value's parameter id. ParameterViewModel throws
                        // ArgumentNullException if either the value or the info is null.
                        this.parameters.Add(new ParameterViewModel(value, this.parameterValueService.GetParameterInfo(value.ParameterId)));
                    }

                    // Sort with Index
                    this.parameters.Sort((x, y) => x.Index.CompareTo(y.Index));
                }

                return this.parameters;
            }
        }

        #endregion

        #region methods

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
