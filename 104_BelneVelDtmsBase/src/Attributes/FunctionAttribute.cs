using System;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Attributes
{
	/// <summary>
	/// Attribute for marking a class as a static FDT function or IDtmFunction as user interface function. 
	/// </summary>
	/// <remarks>
	/// Per default the function is enabled in all valid DTM states, for all user levels and in all
	/// operation phases. Use the <see cref="States"/>, <see cref="Users"/> and <see cref="Phases"/>
	/// properties to restrict this.
	/// </remarks>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	[CLSCompliant(false)]
	public sealed class FunctionAttribute : Attribute
	{
		/// <summary>
		/// Used as a bit mask by the States setter: any flag outside this set makes the assignment
		/// throw.
		/// </summary>
		internal const DtmStates ValidStates = DtmStates.VALID_STATES;

		#region Constructors
		/// <summary>
		/// Sets the unrestricted defaults every public constructor starts from, so an attribute
		/// that names no States, Users or Phases is enabled in all valid states, for all user
		/// levels and in all phases.
		/// </summary>
		private FunctionAttribute()
		{
			States = DtmStates.VALID_STATES;
			Users = UserLevels.All;
			Phases = OperationPhases.AllOperationPhases;
			CommandId = string.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionAttribute"/> class for marking an
		/// <see cref="UserDefinedFunction{TDocument}"/> or <see cref="IDtmFunction"/> class as a function.
		/// </summary>
		/// <remarks>
		/// If the attribute is attached to on IDtmFunction for userinterface functions, the value of
		/// the <paramref name="label"/> and <paramref name="helpText"/> arguments will be used for the
		/// dynamic form.
		/// </remarks>
		/// <param name="label">The text shown first in the dynamic user interface form</param>
		/// <param name="helpText">The text shown in the status bar when the dynamic form is shown</param>
		public FunctionAttribute(string label, string helpText)
			: this()
		{
			// VOID marks a user-defined function, as opposed to one of the FDT standard functions.
			StandardFunction = FdtStandardFunction.VOID;

			Label = label;
			HelpText = helpText;
			CommandId = string.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionAttribute"/> class for marking an
		/// class as a function.
		/// </summary>
		/// <param name="label">
		/// The text shown first in the dynamic user interface form
		/// </param>
		public FunctionAttribute(string label)
			: this(label, label)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionAttribute"/> class for marking an
		/// class as a FDT standard function.
		/// </summary>
		/// <param name="function">
		/// The supported FDT standard function
		/// </param>
		public FunctionAttribute(FdtStandardFunction function) : this()
		{
			// The enum name serves as both label and help text, so renaming an FdtStandardFunction
			// member changes what the user sees.
			StandardFunction = function;
			Label = function.ToString();
			HelpText = Label;
			CommandId = string.Empty;
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Gets the textual representation shown when the function is offered to the user as a
		/// DTM function.
		/// </summary>
		public string Label { get; private set; }

		/// <summary>
		/// Gets the textual representation shown as control tip in the FDT frame when the function
		/// is offered to the user as a DTM function.
		/// </summary>
		public string HelpText { get; private set; }

		/// <summary>
		/// Gets or sets the textual representation of the command id which is being offered in the
		/// standard function command tree.
		/// </summary>
		/// <value>
		/// The textual representation of the command id.
		/// </value>
		public string CommandId { get; set; }

		/// <summary>
		/// Gets the supported standard function which this attriute is marking to be supported.
		/// </summary>
		public FdtStandardFunction StandardFunction { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether the function renders a user interface.
		/// </summary>
		/// <value>
		/// <c>true</c> if the function renders an own user interface; otherwise, <c>false</c> for a dynamic user interface.
		/// </value>
		public bool CreatesGui { get; set; }

		/// <summary>
		/// Gets or set the <see cref="DtmStates">DTM states</see> associated with the function.
		/// </summary>
		/// <exception cref="ArgumentException">If an unsupported state is encountered</exception>
		public DtmStates States
		{
			get
			{
				return this.states;
			}
			set
			{
				// Rejects any value holding a flag outside ValidStates, e.g. a valid state
				// combined with one undefined bit. Zero passes this check.
				if ((value & ValidStates) != value)
				{
					throw new ArgumentException();
				}

				this.states = value;
			}
		}
		private DtmStates states;

		/// <summary>
		/// Gets or sets the <see cref="OperationPhases">operation phases</see> in which the function is executable.
		/// </summary>
		public OperationPhases Phases { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="UserLevels">user management permissions</see> which a user must have before
		/// being able to execute the function.
		/// </summary>
		public UserLevels Users { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether multiple calls to a function are allowed (i.e. it can be executed again while
		/// currently executing), default is <code>false</code>.
		/// </summary>
		public bool MultipleCallsAllowed { get; set; }
		#endregion Properties
	}
}
