using System.Globalization;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// This is a base class for all motion statements
	/// </summary>
	public abstract class Motion : TreeNode, Interfaces.IFoldExtension
	{
		/// <summary>
		/// Program velocity
		/// </summary>
		public readonly short Velocity;
		/// <summary>
		/// Program acceleration
		/// </summary>
		public readonly byte Acceleration;
		/// <summary>
		/// tool
		/// </summary>
		public readonly byte Tool;
		/// <summary>
		/// base coordinate system
		/// </summary>
		public readonly byte Base;
		/// <summary>
		/// time for PLC
		/// </summary>
		public readonly byte PLCTriggerTime;
		/// <summary>
		/// True if base info is present
		/// </summary>
		public readonly bool HasBaseInfo;

		// return_point optional parameters
		public int TargetPointNumber { get; private set; }
		/// <summary>
		/// All four point and trigger numbers use -1 to mean "not given".
		/// </summary>
		public int HelpPointNumber { get; private set; }
		/// <summary>
		/// The base class does not range-check these numbers; they are stored as passed.
		/// </summary>
		public int TriggerNumber { get; private set; }
		/// <summary>
		/// This is set before the range checks, but a throw discards the whole object anyway.
		/// </summary>
		public int SecondTriggerNumber { get; private set; }

		/// <summary>
		/// Destination
		/// </summary>
		private E6Pos MyDestination;

		/// <summary>
		/// The smallest allowed velocity
		/// </summary>
		public const int MinVelocity=0;
		/// <summary>
		/// The largest allowed velocity
		/// </summary>
		public const int MaxVelocity=2000;
		/// <summary>
		/// The smallest allowed acceleration
		/// </summary>
		public const int MinAcceleration=0;
		/// <summary>
		/// The largest allowed acceleration
		/// </summary>
		public const int MaxAcceleration=100;
		/// <summary>
		/// The smallest allowed tool
		/// </summary>
		public const int MinTool=0;
		/// <summary>
		/// The largest allowed tool
		/// </summary>
		public const int MaxTool=128;
		/// <summary>
		/// The smallest allowed base value
		/// </summary>
		public const int MinBase=0;
		/// <summary>
		/// The largest allowed base value
		/// </summary>
		public const int MaxBase=128;
		/// <summary>
		/// The smallest allowed PLC time
		/// </summary>
		public const int MinPLCTriggerTime=0;
		/// <summary>
		/// The largest allowed PLC time
		/// </summary>
		public const int MaxPLCTriggerTime=100;

		/// <summary>
		/// Getter and setter for destination
		/// </summary>
		public E6Pos Destination
		{
			// Destination is not set by the constructor and stays null until assigned.
			get
			{
				// Returns the stored reference; E6Pos is immutable, so sharing it is harmless.
				return MyDestination;
			}
			set
			{
				// Null is accepted; consumers must handle a missing destination.
				MyDestination=value;
			}
		}

		/// <summary>
		/// The class constructor
		/// </summary>
		/// <param name="theVelocity">Program velocity</param>
		/// <param name="theAcceleration">Program acceleration</param>
		/// <param name="theTool">tool number</param>
		/// <param name="theBase">base number</param>
		/// <param name="thePLCTriggerTime">time for PLC</param>
		/// <param name="theSourceString">A string containing the source line</param> 
		/// <param name="theLineNumber">A number identifying the source line</param> 
		/// <param name="hasBaseInfo">True if base info has to be appended</param>
		public Motion
			(
			short theVelocity,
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
			theSourceString,
			theLineNumber
			)
		{
            // The optional numbers are stored first; they do not depend on the checks that follow.
            TargetPointNumber = targetPoint;
            HelpPointNumber = helpPoint;
            TriggerNumber = trigger;
            SecondTriggerNumber = secondTrigger;
            // Check velocity
            if ( theVelocity < MinVelocity
				||theVelocity > MaxVelocity )
			{
				// Velocity uses the invariant culture, while the byte checks below use the current
				// culture.
				StringCollection errorInfo=new StringCollection();
				errorInfo.Add("Velocity");
				errorInfo.Add(theVelocity.ToString(CultureInfo.InvariantCulture));
				errorInfo.Add(MinVelocity.ToString(CultureInfo.InvariantCulture));
				errorInfo.Add(MaxVelocity.ToString(CultureInfo.InvariantCulture));
				// Here the limits are 0 to 2000; PTP subclasses then narrow velocity to 1 to 100
				// in their own constructors.
				throw new VWProgramException
					(VWProgramError.XXOutOfRange,errorInfo);
			}

			// Check acceleration
			if ( theAcceleration < MinAcceleration
				 ||theAcceleration > MaxAcceleration )
			{
				// A byte cannot be below 0, so only the upper limit of 100 can fail.
				StringCollection errorInfo=new StringCollection();
				errorInfo.Add("Acceleration");
				errorInfo.Add(theAcceleration.ToString());
				errorInfo.Add(MinAcceleration.ToString());
				errorInfo.Add(MaxAcceleration.ToString());
				throw new VWProgramException
					(VWProgramError.XXOutOfRange,errorInfo);
			}

			// Check tool
			if ( theTool < MinTool
				 ||theTool > MaxTool )
			{
				// The tool limit is 128, so tool 128 is accepted and 129 is rejected.
				StringCollection errorInfo=new StringCollection();
				errorInfo.Add("Tool");
				errorInfo.Add(theTool.ToString());
				errorInfo.Add(MinTool.ToString());
				errorInfo.Add(MaxTool.ToString());
				throw new VWProgramException
					(VWProgramError.XXOutOfRange,errorInfo);
			}

			// Check base
			if ( theBase < MinBase
				 ||theBase > MaxBase )
			{
				// Same rule as tool: 0 to 128 inclusive.
				StringCollection errorInfo=new StringCollection();
				errorInfo.Add("Base");
				errorInfo.Add(theBase.ToString());
				errorInfo.Add(MinBase.ToString());
				errorInfo.Add(MaxBase.ToString());
				throw new VWProgramException
					(VWProgramError.XXOutOfRange,errorInfo);
			}

			// Check PLC time
			if ( thePLCTriggerTime < MinPLCTriggerTime
				 ||thePLCTriggerTime > MaxPLCTriggerTime )
			{
				// The PLC trigger time limit is 0 to 100.
				StringCollection errorInfo=new StringCollection();
				errorInfo.Add("PLC Trigger Time");
				errorInfo.Add(thePLCTriggerTime.ToString());
				errorInfo.Add(MinPLCTriggerTime.ToString());
				errorInfo.Add(MaxPLCTriggerTime.ToString());
				throw new VWProgramException
					(VWProgramError.XXOutOfRange,errorInfo);
			}
			
			// Assign values
			Velocity=theVelocity;
			// Fields are assigned only after every check passes.
			Acceleration=theAcceleration;
			Tool=theTool;
			Base=theBase;
			PLCTriggerTime=thePLCTriggerTime;
            // This flag only records the caller's choice; it does not affect the checks above.
            HasBaseInfo = hasBaseInfo;
        }

	}
}
