using System;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// This is a base class for all K standard motion statements
	/// </summary>
	public abstract class StandardKMotion : Motion
	{
		/// <summary>
		/// Program approximate positioning range
		/// </summary>
		public readonly short ApproxPosRange;
		/// <summary>
		/// The smallest allowed approximate positioning range
		/// </summary>
		public const int MinApproxPosRange=0;
		/// <summary>
		/// The largest allowed approximate positioning range
		/// </summary>
		public const int MaxApproxPosRange=300;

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
        public StandardKMotion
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
            int helpPoint = -1,
            int trigger = -1,
            int secondTrigger = -1)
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
                // The range is a short here, 0 to 300; unlike StandardMotion, negative values are
                // possible and are rejected.
                StringCollection errorInfo = new StringCollection();
                // The base class has already checked velocity, tool, base and PLC time.
                errorInfo.Add("Approximate Positioning Range");
                errorInfo.Add(theApproxPosRange.ToString());
                errorInfo.Add(MinApproxPosRange.ToString());
                errorInfo.Add(MaxApproxPosRange.ToString());
                // Details in the usual order: name, value, min, max.
                throw new VWProgramException(VWProgramError.XXOutOfRange, errorInfo);
            }

            // Assign values
            ApproxPosRange = theApproxPosRange;
        }
	}
}
