using System;
using System.Collections;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// Summary description for PTPMotion.
	/// </summary>
	public class PTPMotion : StandardMotion
	{
		/// <summary>
		/// The smallest allowed velocity
		/// </summary>
		public static readonly int MinVelocity=1;
		/// <summary>
		/// The largest allowed velocity
		/// </summary>
		public static readonly int MaxVelocity=100;

		/// <summary>
		/// PTP callbacks are separate from LIN and CIRC callbacks, although all three share
		/// StandardMotion.
		/// </summary>
		private static ArrayList MyCallbacks=new ArrayList(2);

        /// <summary>
        /// The class constructor
        /// </summary>
        /// <param name="theVelocity">Program velocity</param>
        /// <param name="theApproxPosRange">Program approximate positioning range</param>
        /// <param name="theAcceleration">Program acceleration</param>
        /// <param name="theTool">Tool</param>
        /// <param name="theBase">Base</param>
        /// <param name="thePLCTriggerTime">PLC time</param>
        /// <param name="theSourceString">A string containing the source line</param>
        /// <param name="theLineNumber">A number identifying the source line</param>
        /// <param name="hasBaseInfo">True if base info has to be appended</param>
        public PTPMotion
            (
            short theVelocity,
            byte theApproxPosRange,
            byte theAcceleration,
            byte theTool,
            byte theBase,
            byte thePLCTriggerTime,
            string theSourceString,
            int theLineNumber,
            bool hasBaseInfo,
            int targetPoint = -1,
            int trigger = -1,
            int secondTrigger = -1)
            : base
            (
            theVelocity,
            theApproxPosRange,
            theAcceleration,
            theTool,
            theBase,
            thePLCTriggerTime,
            theSourceString,
            theLineNumber,
            hasBaseInfo,
            targetPoint,
            -1,
            trigger,
            secondTrigger
            )
        {
            // Check velocity
            if (theVelocity < MinVelocity
                || theVelocity > MaxVelocity)
            {
                // This runs after the base check of 0 to 2000, so the effective range is 1 to 100.
                // A value of 500 passes the base check and fails here.
                StringCollection errorInfo = new StringCollection();
                errorInfo.Add("Velocity");
                errorInfo.Add(theVelocity.ToString());
                errorInfo.Add(MinVelocity.ToString());
                errorInfo.Add(MaxVelocity.ToString());
                // These limits are static readonly fields that hide the Motion constants; code
                // that reads Motion.MaxVelocity still gets 2000.
                throw new VWProgramException(VWProgramError.XXOutOfRange, errorInfo);
            }
        }

		/// <summary>
		/// Reset the ProcessStatement callback
		/// </summary>
		/// <param name="callback">The callback function to call</param>
		/// <param name="callbackSet">A number defining the set to 
		/// use for callbacks</param>
		public static new void SetProcessStatementCallback
			(
			ProcessStatementDelegate callback, int callbackSet
			)
		{
			// Hides the TreeNode registration; PTP uses only its own list.
			TreeNode.SetProcessStatementCallback
				(callback, callbackSet, MyCallbacks);
			return;
		}
		
		/// <summary>
		/// Process this statement
		/// </summary>
		/// <param name="callbackSet">A nummer that identifies the 
		/// set of callback functions to use</param>
		public override void ProcessStatement(int callbackSet)
		{
			// Dispatches through the PTP list.
			ProcessStatement(callbackSet, MyCallbacks);
			return;
		}

		/// <summary>
		/// Return the index for the destination parameter
		/// </summary>
		/// <param name="versionWithBase">True if parameters include a value 
		/// for the base coordinate system</param>
		/// <returns>Index of destination parameter</returns>
		public static int DestinationParameterNumber(bool versionWithBase)
		{
			// The destination sits at parameter 19 when the base value is present and at 17
			// otherwise; the two-position shift is tied to the base information.
			if (versionWithBase)
				return (19);
			else
				return (17);
		}
	}
}
