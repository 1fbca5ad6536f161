using System;
using System.Collections;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// Summary description for KPTPMotion.
	/// </summary>
	public class KPTPMotion : StandardKMotion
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
		/// KPTP has its own list, separate from PTPMotion.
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
        public KPTPMotion
            (
            short theVelocity,
            short theApproxPosRange,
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
            if (theVelocity < MinVelocity ||
                theVelocity > MaxVelocity)
            {
                // As in PTP, the base allows 0 to 2000, but here it is narrowed to 1 to 100. A
                // value of 0 fails.
                StringCollection errorInfo = new StringCollection();
                errorInfo.Add("Velocity");
                errorInfo.Add(theVelocity.ToString());
                errorInfo.Add(MinVelocity.ToString());
                errorInfo.Add(MaxVelocity.ToString());
                // The approximate positioning range is already checked as 0 to 300 by
                // StandardKMotion.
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
			// Hides the TreeNode registration; only KPTP nodes use this list.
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
			// Dispatches through the KPTP list.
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
			// The indices match PTPMotion: 19 with base, 17 without.
			if (versionWithBase)
				return (19);
			else
				return (17);
		}
	}
}
