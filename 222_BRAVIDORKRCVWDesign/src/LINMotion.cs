using System;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// Summary description for LINMotion.
	/// </summary>
	public class LINMotion : StandardMotion
	{
		/// <summary>
		/// LIN callbacks are independent of the PTP and CIRC lists.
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
        /// <param name="targetPoint">point to store to</param>
        /// <param name="trigger">trigger number where the code for the return point should be inserted</param>
        /// <param name="secondTrigger">second trigger number where the code for return point should be inserted</param>
        public LINMotion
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
            int secondTrigger = -1
			)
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
		{}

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
			// Hides the TreeNode registration for LIN nodes only.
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
			// Dispatches through the LIN list.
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
			// The destination comes first for LIN, with no via point before it: 19 with base, 17
			// without.
			if (versionWithBase)
				return (19);
			else
				return (17);
		}
	}
}
