/*
 * Controller-wide safety settings, most of them value-data objects that carry their allowed enum
 * values or numeric limits. Flags tell which safety interface is configured, and
 * SaveCipSafetyDataToObjectStore writes the CIP safety data to the object store.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface ICommonSafetyData
    {
    		IEnumValueData CartesianMonitoringEnabled { get; }
    		IDoubleValueData CartesianVelocityGlobal { get; }
    		IDoubleValueData CartesianVelocityTcp { get; }
    		IDoubleValueData CartesianVelocityTcpT1 { get; }
    		IEnumValueData CustomerInterface { get; }
    		/// <summary>
    		/// The interface flags are separate booleans, and nothing here makes sure that only one
    		/// of them is true.
    		/// </summary>
    		bool IsCipSafetyInterface { get; }
    		bool IsNotCibSr { get; }
    		bool IsProfiSafeInterface { get; }
    		IEnumValueData MasteringInput { get; }
    		IEnumValueData MasteringType { get; }
    		IEnumValueData OperatorSafetyAcknowledge { get; }
    		IEnumValueData PeripheralContactor { get; }
   		ITypedValueData<string> ProjectName { get; }
   		IEnumValueData ReducedCartesianVelocityEnabled { get; }
   		IEnumValueData RescueSystemEnabled { get; }
   		IEnumValueData SafeOperationEnabled { get; }
    		IEnumValueData SecondBrakeEnabled { get; }
        void SaveCipSafetyDataToObjectStore();
    }
}
