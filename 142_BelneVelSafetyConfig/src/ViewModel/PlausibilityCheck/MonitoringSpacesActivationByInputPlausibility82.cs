/*
 * Reports monitoring spaces set to activation by input where that is not permitted. Spaces are
 * numbered from 1 in enumeration order, and disabled spaces are skipped. Activation by input needs
 * the safe operation option. Even then, the customer interface must differ from both SIB values,
 * and the space must be number 12 or higher unless a full safety communication interface exists.
 */
using System;
using System.Collections.Generic;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    public class MonitoringSpacesActivationByInputPlausibility82 : IPlausibilityCheck
    {
        private readonly IMonitoringSpacesActivationByInputPlausibilityParameters evaluationParameters;

        public MonitoringSpacesActivationByInputPlausibility82(IMonitoringSpacesActivationByInputPlausibilityParameters activationByinputPlausibilityParameters)
        {
            if (activationByinputPlausibilityParameters == null)
            {
                throw new ArgumentNullException("activationByinputPlausibilityParameters");
            }
            evaluationParameters = activationByinputPlausibilityParameters;
        }
        
        public IList<IPlausibilityResult> IsValid()
        {
            List<IPlausibilityResult> errors = new List<IPlausibilityResult>();
            int spaceNumber = 0;

            foreach (var monitoringSpace in evaluationParameters.MonitoringSpaces)
            {
                spaceNumber++;
                if (monitoringSpace.Activation.Value != evaluationParameters.DisabledSpaceValue)
                {
                    // Without the safe operation option the input activation is reported with its
                    // own message and the availability rules below are not checked.
                    if (monitoringSpace.Activation.Value == evaluationParameters.ActivationByInputValue && !evaluationParameters.SafeOperationOption)
                    {
                        errors.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_MonitoringSpace_ActivationByInputForSafeOperationOnly", monitoringSpace.Name), PlausibilityType.Normal));
                    }
                    else if (monitoringSpace.Activation.Value == evaluationParameters.ActivationByInputValue)
                    {
                        // && binds before ||, so the error appears if input activation is
                        // unavailable, or if the space number is below 12 and no full safety
                        // communication interface exists. Example: space 5 on a non-full interface
                        // is reported; space 12 is not.
                        if (!IsInputActivationAvailable || spaceNumber < 12 && !evaluationParameters.IsFullSafetyCommunicationInterface)
                        {
                            errors.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_MonitoringSpace_ActivationByInput", monitoringSpace.Name), PlausibilityType.Normal));
                        }
                    }
                }
            }

            return errors;
        }

        private bool IsInputActivationAvailable
        {
            get
            {
                // SibCustomerInterface is a uint?, so when it is null the first comparison is
                // false and only the retrofit value can block input activation.
                return !(evaluationParameters.CustomerInterface.Value == evaluationParameters.SibCustomerInterface) 
                    && !(evaluationParameters.CustomerInterface.Value == evaluationParameters.SibRetrofitCustomerInterface);
            }
        }
    }
}
