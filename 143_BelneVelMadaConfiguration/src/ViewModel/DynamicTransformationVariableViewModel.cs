/*
 * Wraps one dynamic-transformation variable for binding and holds the value currently selected
 * from its list of allowed values. A selection made through SelectedValue is sent to the owning
 * DynamicTransformationViewModel. UpdateSelectedValue lets the owner refresh the selection without
 * sending it back, and IsUpdating guards that difference.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.ViewModel
{
    public class DynamicTransformationVariableViewModel : INotifyPropertyChanged
    {
        #region fields

        IDynamicTransformationVariableValue selectedValue;

        #endregion

        #region constructors

        public DynamicTransformationVariableViewModel(DynamicTransformationViewModel owner, 
            IDynamicTransformationVariable originalVariable)
        {
            this.Owner = owner;
            this.OriginalVariable = originalVariable;
        }
        #endregion

        #region properties

        public DynamicTransformationViewModel Owner { get; }

        public IDynamicTransformationVariable OriginalVariable { get; }

        public IDynamicTransformationVariableValue SelectedValue
        {
            get { return selectedValue; }
            set
            {
                if (selectedValue == value)
                {
                    return;
                }

                selectedValue = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs( nameof(SelectedValue)));

                // A null selection, or a refresh coming from UpdateSelectedValue, is not written
                // back, so updates driven by the model do not loop into SetNewVariableValue.
                if (selectedValue != null && !IsUpdating)
                {
                    Owner.SetNewVariableValue(selectedValue.Owner.Name,selectedValue.Value);
                }
            }
        }

        public Boolean IsUpdating { get; private set; }



        #endregion

        #region methods

        public void UpdateSelectedValue(Double? value)
        {
            try
            {
                IsUpdating = true;
                
    
                // Picks the first listed value within 1e-9 of the given number, so 2.0000000005
                // matches 2.0. With no match, or with a null input, the selection becomes null.
                SelectedValue = value == null?null : OriginalVariable.Values.FirstOrDefault(v => Math.Abs(v.Value - value.Value) <= 0.000000001);

            }
            finally
            {
                IsUpdating = false;
            }
        }

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
