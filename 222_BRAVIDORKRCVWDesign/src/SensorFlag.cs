using System.Collections;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a specific instance of a sensor flag operator.
	/// </summary>
	public class SensorFlag : ElementOperand
		{
		/// <summary>
		/// The maximum index that can be used with the sensor flag operator.
		/// </summary>
		public const int MaxIndex = 32;


		/// <summary>
		/// Creates a new operator equal to the indexed sensor flag.
		/// </summary>
		public SensorFlag(ushort sensorFlagNumber) : base (sensorFlagNumber)
			{
			// Sensor flags are limited to 1..32 and are read-only.
			if (sensorFlagNumber < 1 || sensorFlagNumber > MaxIndex)
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("Sensor Flag");
				scErr.Add(sensorFlagNumber.ToString());
				scErr.Add("1");
				scErr.Add(MaxIndex.ToString());
				throw new VWProgramException(VWProgramError.InvalidXXIndex, scErr);
				}
			}

		#region Static Callback Interface

		// Arraylist to Hold Read Callbacks.
		private static ArrayList MyReadCallbacks = new ArrayList(2);

		/// <summary>
		/// Sets the read callback for the given callback set.  
		/// </summary>
		/// <param name="callback">The callback to the method.</param>
		/// <param name="callbackSet">The number of the callback set.</param>
		public static void SetReadOperandCallback (ReadOperandDelegate callback, int callbackSet)
			{
			// A separate list per class means sensor flags need their own registration.
			Operand.SetReadOperandCallback (callback, callbackSet, MyReadCallbacks);
			}

		/// <summary>
		/// Reads the value through the callback of the given set. 
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// Reads through the sensor flag list for the set.
			return ReadValue (callbackSet, MyReadCallbacks);
			}

		#endregion

		}
		
	}
