using System;
using System.Globalization;
using System.Collections;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// This class holds data for search motions
	/// </summary>
	public class SearchMotion : TreeNode, Interfaces.IFoldExtension
    {
        /// <summary>
        /// Program velocity
        /// </summary>
        public readonly short Velocity;
        /// <summary>
        /// tool
        /// </summary>
        public readonly byte Tool;
        /// <summary>
        /// base coordinate system
        /// </summary>
        public readonly byte Base;
        /// <summary>
        /// Search velocity
        /// </summary>
        public readonly byte ReducedVelocity;
        /// <summary>
        /// Far sensor
        /// </summary>
        public readonly ElementOperand FarSensor;
        /// <summary>
        /// Near sensor
        /// </summary>
        public readonly ElementOperand NearSensor;
        /// <summary>
        /// True if motion includes a value for the base coordinate system
        /// </summary>
        public readonly bool HasBaseInfo;

        // return_point optional parameters
        public int TargetPointNumber { get; private set; }
        /// <summary>
        /// The constructor never sets this, so it stays 0, unlike Motion where it defaults to -1.
        /// </summary>
        public int HelpPointNumber { get; private set; }
        /// <summary>
        /// Defaults to -1 when not given.
        /// </summary>
        public int TriggerNumber { get; private set; }
        /// <summary>
        /// Defaults to -1 when not given.
        /// </summary>
        public int SecondTriggerNumber { get; private set; }

        // The first destination parameter number for this motion
        public static readonly int OldVersionDestinationParameterNumber = 16;
        /// <summary>
        /// Destination
        /// </summary>
        private E6Pos MyDestination;
        /// <summary>
        /// The smallest allowed velocity
        /// </summary>
        public const int MinVelocity = 0;
        /// <summary>
        /// The largest allowed velocity
        /// </summary>
        public const int MaxVelocity = 2000;
        /// <summary>
        /// The smallest allowed reduced velocity
        /// </summary>
        public const int MinReducedVelocity = 0;
        /// <summary>
        /// The largest allowed reduced velocity
        /// </summary>
        public const int MaxReducedVelocity = 100;
        /// <summary>
        /// The smallest allowed tool value
        /// </summary>
        public const int MinTool = 0;
        /// <summary>
        /// The largest allowed tool value
        /// </summary>
        public const int MaxTool = 128;
        /// <summary>
        /// The smallest allowed base value
        /// </summary>
        public const int MinBase = 0;
        /// <summary>
        /// The largest allowed base value
        /// </summary>
        public const int MaxBase = 128;

        /// <summary>
        /// The class constructor
        /// </summary>
        /// <param name="theVelocity">Program velocity</param>
        /// <param name="theTool">Tool</param>
        /// <param name="theBase">Base</param>
        /// <param name="theFarSensor">Far sensor</param>
        /// <param name="theReducedVelocity">Reduced velocity</param>
        /// <param name="theNearSensor">Near sensor</param>
        /// <param name="theSourceString">A string containing the source line</param>
        /// <param name="theLineNumber">A number identifying the source line</param>
        /// <param name="hasBaseInfo">True if motion includes base info values</param>
        /// <param name="targetPoint">point to store to</param>
        /// <param name="trigger">trigger number where the code for the return point should be inserted</param>
        /// <param name="secondTrigger">second trigger number where the code for return point should be inserted</param>
        public SearchMotion
            (
            short theVelocity,
            byte theTool,
            byte theBase,
            ElementOperand theFarSensor,
            byte theReducedVelocity,
            ElementOperand theNearSensor,
            string theSourceString,
            int theLineNumber,
            bool hasBaseInfo,
            int targetPoint = -1,
            int trigger = -1,
            int secondTrigger = -1)
            : base
                (
                theSourceString,
                theLineNumber
                )
        {
            // Stored before validation; a throw discards the object anyway.
            TargetPointNumber = targetPoint;
            // Not range-checked here.
            TriggerNumber = trigger;
            // Not range-checked here.
            SecondTriggerNumber = secondTrigger;

            // Check velocity
            if (theVelocity < MinVelocity ||
                 theVelocity > MaxVelocity)
            {
                // This class does not derive from Motion, so it repeats Motion's limits itself:
                // velocity 0 to 2000.
                StringCollection errorInfo = new StringCollection();
                errorInfo.Add("Velocity");
                errorInfo.Add(theVelocity.ToString(CultureInfo.InvariantCulture));
                errorInfo.Add(MinVelocity.ToString(CultureInfo.InvariantCulture));
                errorInfo.Add(MaxVelocity.ToString(CultureInfo.InvariantCulture));
                // Same error code and detail order as the Motion checks.
                throw new VWProgramException
                    (VWProgramError.XXOutOfRange, errorInfo);
            }

            // Check for valid tool value
            if (theTool < MinTool ||
                 theTool > MaxTool)
            {
                // The tool limit is 0 to 128 inclusive.
                StringCollection errorInfo = new StringCollection();
                errorInfo.Add("Tool");
                errorInfo.Add(theTool.ToString(CultureInfo.InvariantCulture));
                errorInfo.Add(MinTool.ToString(CultureInfo.InvariantCulture));
                errorInfo.Add(MaxTool.ToString(CultureInfo.InvariantCulture));
                throw new VWProgramException
                    (VWProgramError.XXOutOfRange, errorInfo);
            }

            // Check for valid base value
            if (theBase < MinBase ||
                 theBase > MaxBase)
            {
                // The base limit is 0 to 128 inclusive.
                StringCollection errorInfo = new StringCollection();
                errorInfo.Add("Base");
                errorInfo.Add(theBase.ToString(CultureInfo.InvariantCulture));
                errorInfo.Add(MinBase.ToString(CultureInfo.InvariantCulture));
                errorInfo.Add(MaxBase.ToString(CultureInfo.InvariantCulture));
                throw new VWProgramException
                    (VWProgramError.XXOutOfRange, errorInfo);
            }

            // Check sensor
            if (theFarSensor.GetType() != typeof(DigitalInput) &&
                theFarSensor.GetType() != typeof(Merker))
            {
                // This is an exact type test. A subclass of DigitalInput or Merker would be
                // rejected, and a null sensor throws NullReferenceException instead of this error.
                throw new VWProgramException
                    (VWProgramError.FarSensorNotDOorMerker);
            }

            // Check reduced velocity
            if (theReducedVelocity < MinReducedVelocity ||
                 theReducedVelocity > MaxReducedVelocity)
            {
                // The reduced velocity is a byte, so only the upper limit of 100 can fail.
                StringCollection errorInfo = new StringCollection();
                errorInfo.Add("Reduced Velocity");
                errorInfo.Add(theReducedVelocity.ToString());
                errorInfo.Add(MinReducedVelocity.ToString());
                errorInfo.Add(MaxReducedVelocity.ToString());
                // Same detail order as the other range errors.
                throw new VWProgramException
                    (VWProgramError.XXOutOfRange, errorInfo);
            }

            // Check sensor
            if (theNearSensor.GetType() != typeof(DigitalInput) &&
                theNearSensor.GetType() != typeof(Merker))
            {
                // The near sensor gets the same exact type test as the far sensor, which means a
                // null sensor fails first at GetType.
                throw new VWProgramException
                    (VWProgramError.NearSensorNotDOorMerker);
            }

            // Assign values
            Velocity = theVelocity;
            // Fields are assigned only after all checks pass.
            Tool = theTool;
            // Assigned after validation.
            Base = theBase;
            // The far sensor reference is stored as passed.
            FarSensor = theFarSensor;
            // Assigned after validation.
            ReducedVelocity = theReducedVelocity;
            // The near sensor reference is stored as passed.
            NearSensor = theNearSensor;
            // This flag only records the caller's choice; it does not affect the checks.
            HasBaseInfo = hasBaseInfo;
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
            // Hides the TreeNode registration for search nodes.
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
            // Dispatches through the search list, which is declared at the end of the class.
            ProcessStatement(callbackSet, MyCallbacks);
            return;
        }

        /// <summary>
        /// Getter and setter for destination
        /// </summary>
        public E6Pos Destination
        {
            // Not set by the constructor; stays null until assigned.
            get
            {   	
                // Returns the stored reference.
                return MyDestination;
            }
            set
            {
                // Null is accepted here.
                MyDestination = value;
            }
        }

        /// <summary>
        /// Return the index for the destination parameter
        /// </summary>
        /// <param name="versionWithBase">True if parameters include a value 
        /// for the base coordinate system</param>
        /// <returns>Index of destination parameter</returns>
        public static int DestinationParameterNumber(bool versionWithBase)
        {
            // The destination sits at 20 with base and 18 without, one slot later than LIN.
            if (versionWithBase)
                return (20);
            else
                return (18);
        }

        /// <summary>
        /// Declaration order does not matter; the static initializer runs before any static or
        /// instance use.
        /// </summary>
        private static ArrayList MyCallbacks = new ArrayList(2);
    }
}
