using System;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// This is a base class for all standard motion statements
	/// </summary>
	public abstract class StandardMotion : Motion
	{
		/// <summary>
		/// Program approximate positioning range
		/// </summary>
		public readonly byte ApproxPosRange;
		/// <summary>
		/// The smallest allowed approximate positioning range
		/// </summary>
		public const int MinApproxPosRange=0;
		/// <summary>
		/// The largest allowed approximate positioning range
		/// </summary>
		public const int MaxApproxPosRange=100;

		/// <summary>
		/// Process an instance of this type of statement
		/// </summary>
		/// <param name="callbackSet">Number of callback set to use</param>
		public override abstract void ProcessStatement(int callbackSet);

        /// <summary>
        /// The class constructor
        /// </summary>
        /// <param name="theVelocity">Program velocity</param>
        /// <param name="theApproxPosRange">Program approximate positioning range</param>
        /// <param name="theAcceleration">Program acceleration</param>
        /// <param name="theTool">tool number</param>
        /// <param name="theBase">base number</param>
        /// <param name="thePLCTriggerTime">time for PLC</param>
        /// <param name="theSourceString">A string containing the source line</param>
        /// <param name="theLineNumber">A number identifying the source line</param>
        /// <param name="hasBaseInfo">True if base info has to be appended</param>
        public StandardMotion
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
            int helpPoint = -1,
            int trigger = -1,
            int secondTrigger = -1
        )
            : base
                (
                theVelocity,
                theAcceleration,
                theTool,
                theBase,
                thePLCTriggerTime,
                theSourceString,
                theLineNumber,
                hasBaseInfo,
                targetPoint,
                helpPoint,
                trigger,
                secondTrigger
                )
        {
            // Check approximate positioning range
            if (theApproxPosRange < MinApproxPosRange ||
                theApproxPosRange > MaxApproxPosRange)
            {
                // The base constructor has already run, so velocity, tool, base and PLC time
                // errors are reported before this one.
                StringCollection errorInfo = new StringCollection();
                // The range is 0 to 100 as a byte; only the upper limit can fail.
                errorInfo.Add("Approximate Positioning Range");
                errorInfo.Add(theApproxPosRange.ToString());
                errorInfo.Add(MinApproxPosRange.ToString());
                errorInfo.Add(MaxApproxPosRange.ToString());
                // Same error code and detail order as the checks in the Motion base class.
                throw new VWProgramException(VWProgramError.XXOutOfRange, errorInfo);
            }

            // Assign values
            ApproxPosRange = theApproxPosRange;
        }

	}
}
