/*
 * Models one expert motion statement (PTP, LIN, CIRC or SPL) whose settings are stored as named
 * properties on the statement, and builds its KRL-like display text from them. OnCreated and
 * OnLoaded create any missing properties while the Initializing flag is set. OnPropertyChanged
 * reacts to changes of MotionType and IsRelative, outside initialization, by saving and restoring
 * point and help point expressions. Initialize resets the statement through Clear, checks the kind
 * and type against any parent spline block, then sets frame data and points. Static helpers create
 * XP and FP module variables for new positions, and CIRC uses two consecutive numbers.
 */
namespace LanviTix.Programming.Statements
{
	using System;
	using BelneVel.Krl2.DataModel;
	using BelneVel.Krl2.Contracts;
	using LanviTix.Properties;
	using LanviTix.ProgrammingCore;
	using LanviTix.ProgrammingCore.Conversion;
	using LanviTix.ProgrammingCore.Programs;
	using LanviTix.ProgrammingCore.Statements;
	using LanviTix.ProgrammingCore.Transformation;
	using TelveVo.Create3D;

	/// <summary>
	/// The attribute registers the element under "EXPERTMOTION" with the classic identifiers, while
	/// ElementType pairs the same key with MotionIdentifier, which can also yield SLIN, SPTP or
	/// SCIRC.
	/// </summary>
	[PathElement("EXPERTMOTION", new string[] { "PTP", "LIN", "CIRC", "SPL" })]
	public class MotionStatement : LanviTixPositionStatement, ILanviTixPathElement, IPropertyBoxProvider
	{
		// Matches the Ptp fallback of the MotionType getter, so a statement reads the same before
		// and after EnsureMotionProperties creates the property.
		private const string DefaultMotionType = "Ptp";

		// Matches the Classic fallback of the MotionKind getter, for the same reason as
		// DefaultMotionType.
		private const string DefaultMotionKind = "Classic";

		#region Public Properties

		public ILanviTixPathStatement ParentPath
		{
			get
			{
				// Walks up the statement tree and gives null when the statement is not inside a
				// path statement; Initialize checks for that null to choose its frame data source.
				return StatementWalker.GetParent<ILanviTixPathStatement>(this);
			}
		}

		public PathElementType ElementType
		{
			get
			{
				return new PathElementType("EXPERTMOTION", this.MotionIdentifier);
			}
		}

		public IPropertyBox GetProperties()
		{
			return new PropertyEditor.MotionStatementProperties(this);
		}

		public ISplineBlockStatement ParentSplineBlock
		{
			get
			{
				// Null unless the parent path is a spline block; IsCombinationPossible uses a
				// non-null block type to apply the spline block rules.
				return this.ParentPath as ISplineBlockStatement;
			}
		}

		public override MotionKind MotionKind
		{
			get
			{
				return this.GetEnumPropertyValue<MotionKind>("MotionKind", MotionKind.Classic);
			}
		}

		public override MotionStatementType MotionType
		{
			get
			{
				return this.GetEnumPropertyValue<MotionStatementType>("MotionType", MotionStatementType.Ptp);
			}
		}

		public string MotionIdentifier
		{
			get
			{
				// A non-classic kind adds an S prefix; for example, Lin with the Spline kind gives
				// "SLIN". Spl gives "SPL" whatever the kind, and any other enum value falls back
				// to its enum name.
				switch (this.MotionType)
				{
					case MotionStatementType.Lin:
						return this.MotionKind == MotionKind.Classic ? "LIN" : "SLIN";

					case MotionStatementType.Ptp:
						return this.MotionKind == MotionKind.Classic ? "PTP" : "SPTP";

					case MotionStatementType.Circ:
						return this.MotionKind == MotionKind.Classic ? "CIRC" : "SCIRC";

					case MotionStatementType.Spl:
						return "SPL";

					default:
						return this.MotionType.ToString();
				}
			}
		}

		// Stored as the enum name in a string property; GetBlendingExpression appends it in upper
		// case to the display text unless it is None.
		public BlendingParameters Blending1
		{
			get
			{
				return this.GetEnumPropertyValue<BlendingParameters>("Blending1", BlendingParameters.None);
			}
			set
			{
				this.SetEnumPropertyValue<BlendingParameters>("Blending1", value);
			}
		}

		public BlendingParameters Blending2
		{
			get
			{
				return this.GetEnumPropertyValue<BlendingParameters>("Blending2", BlendingParameters.None);
			}
			set
			{
				this.SetEnumPropertyValue<BlendingParameters>("Blending2", value);
			}
		}

		// ConvertMotionType clears this whenever the motion type changes to or from Ptp.
		public string Assignments
		{
			get
			{
				return this.GetPropertyValue<string>("Assignments", string.Empty);
			}
			set
			{
				this.SetPropertyValue<string>("Assignments", value);
			}
		}

		public bool IsRelative
		{
			get
			{
				return this.GetPropertyValue<bool>("IsRelative", false);
			}
			set
			{
				this.SetPropertyValue<bool>("IsRelative", value);
			}
		}

		// When not blank, this is shown as ", CA <value>" after the end point, and only for CIRC
		// statements.
		public string CircAngle
		{
			get
			{
				return this.GetPropertyValue<string>("CircAngle", string.Empty);
			}
			set
			{
				this.SetPropertyValue<string>("CircAngle", value);
			}
		}

		public RelativeMotionRelation RelativeMotionRelation
		{
			get
			{
				return this.GetEnumPropertyValue<RelativeMotionRelation>("RelativeMotionRelation", RelativeMotionRelation.None);
			}
			set
			{
				this.SetEnumPropertyValue<RelativeMotionRelation>("RelativeMotionRelation", value);
			}
		}

		#region CreateNewSplineElementPositionVariables

		// Converts the given frame data's position to a rounded KRL position and stores it in an
		// extern XP variable. For CIRC, if the next number is 5, the help point goes to XP5 with a
		// default offset and the target goes to XP6. Other types create only XP5 and return an
		// empty help point name.
		public static (string helpPointPosition, string pos) CreateNewSplineElementPositionVariables(MotionStatementType motionType, IModuleVariables moduleVariables, IRobotController robotController, FrameData frameData)
		{
			// get a new variable number for a helpPoint variable
			var krlPosition = robotController.ToKrlModelPos(frameData).Round();
			// The number is read once before any variable is created, so CIRC derives both names
			// from it, the help point taking n and the target n + 1.
			var varNumber = moduleVariables.GetNextVariableNumber("XP");
			if (motionType == MotionStatementType.Circ)
			{
				var newTmpPos = CreateDefaultHelpPoint(krlPosition);
				moduleVariables.CreateVariable<IKrlE6Pos>($"XP{varNumber + 1}", krlPosition, VariableModifiers.Extern);
				moduleVariables.CreateVariable<IKrlE6Pos>($"XP{varNumber}", newTmpPos, VariableModifiers.Extern);
				return (helpPointPosition: $"XP{varNumber}", pos: $"XP{varNumber + 1}");
			}
			moduleVariables.CreateVariable<IKrlE6Pos>($"XP{varNumber}", krlPosition, VariableModifiers.Extern);
			return (helpPointPosition: string.Empty, pos: $"XP{varNumber}");
		}

		// Works like CreateNewSplineElementPositionVariables, but uses the controller's current
		// position and also stores its frame data in an FP variable. The FP variable shares the
		// target point's number, so for CIRC with next number 5 the result is FP6, help point XP5
		// and point XP6.
		public static (string frame, string helpPointExpr, string pointExpr) CreateNewPositionVariables(MotionStatementType motionType, IModuleVariables moduleVariables, IRobotController robotController)
		{
			// get a new variable number for "FP" variables (used for base/tool/onrobot reference)
			// and for "XP" variables (position - point and helpPoint)
			var krlPosition = robotController.ToKrlModelPos().Round();
			var varNumber = moduleVariables.GetNextVariableNumber("XP");
			if (motionType == MotionStatementType.Circ)
			{
				var newTmpPos = CreateDefaultHelpPoint(krlPosition);
				moduleVariables.CreateVariable<IKrlFDat>($"FP{varNumber + 1}", robotController.ToKrlModelFrameData(), VariableModifiers.Extern);
				moduleVariables.CreateVariable<IKrlE6Pos>($"XP{varNumber + 1}", krlPosition, VariableModifiers.Extern);
				moduleVariables.CreateVariable<IKrlE6Pos>($"XP{varNumber}", newTmpPos, VariableModifiers.Extern);
				return (frame: $"FP{varNumber + 1}", helpPointExpr: $"XP{varNumber}", pointExpr: $"XP{varNumber + 1}");
			}
			moduleVariables.CreateVariable<IKrlFDat>($"FP{varNumber}", robotController.ToKrlModelFrameData(), VariableModifiers.Extern);
			moduleVariables.CreateVariable<IKrlE6Pos>($"XP{varNumber}", krlPosition, VariableModifiers.Extern);
			return (frame: $"FP{varNumber}", helpPointExpr: string.Empty, pointExpr: $"XP{varNumber}");
		}

		// Copies every coordinate and axis value but shifts X by -300 and Y by -200, which keeps
		// the default help point apart from the target. For example, X 1000 and Y 500 become 700
		// and 300. A null X or Y stays null.
		public static IKrlE6Pos CreateDefaultHelpPoint(IKrlE6Pos pos)
		{
			var newTmpPos = new KrlE6Pos();
			newTmpPos.X = pos.X.HasValue ? pos.X.Value - 300 : null;
			newTmpPos.Y = pos.Y.HasValue ? pos.Y.Value - 200 : null;
			newTmpPos.Z = pos.Z;
			newTmpPos.A = pos.A;
			newTmpPos.B = pos.B;
			newTmpPos.C = pos.C;
			newTmpPos.S = pos.S;
			newTmpPos.T = pos.T;
			newTmpPos.E1 = pos.E1;
			newTmpPos.E2 = pos.E2;
			newTmpPos.E3 = pos.E3;
			newTmpPos.E4 = pos.E4;
			newTmpPos.E5 = pos.E5;
			newTmpPos.E6 = pos.E6;
			return newTmpPos;
		}

		#endregion
		
		// In absolute mode this prefers the linked position's prefixed name and falls back to the
		// stored raw expression; in relative mode it is the raw expression. It is an empty string
		// when neither is set.
		public string CurrentPointExpression
		{
			get
			{
				return this.GetPointExpression(false, this.IsRelative);
			}
		}

		public string CurrentHelpPointExpression
		{
			get
			{
				return this.GetPointExpression(true, this.IsRelative);
			}
		}

		// Builds the line from the identifier, the points, the CIRC angle and the blending. The "
		// #BASE" or " #TOOL" suffix appears only in relative mode. For example, a relative CIRC
		// with help point XP5, point XP6 and CircAngle 90 shows "CIRC REL XP5, XP6, CA 90". An
		// expression longer than 30 characters is shown as "{...}".
		public string DisplayName
		{
			get
			{
				if (this.IsRelative)
				{
					if (MotionType == MotionStatementType.Circ)
					{
						return $"{this.MotionIdentifier} REL {this.GetPointDisplayString(this.CurrentHelpPointExpression)}, {this.GetPointDisplayString(this.CurrentPointExpression)}{this.GetCircAngleExpression()}{this.GetBlendingExpression()}{this.GetRelativeMotionRelation()}";
					}
					else
					{
						return $"{this.MotionIdentifier} REL {this.GetPointDisplayString(this.CurrentPointExpression)}{this.GetBlendingExpression()}{this.GetRelativeMotionRelation()}";
					}
				}

				if (this.MotionType == MotionStatementType.Circ)
				{
					return $"{this.MotionIdentifier} {this.GetPointDisplayString(this.CurrentHelpPointExpression)}, {this.GetPointDisplayString(this.CurrentPointExpression)}{this.GetCircAngleExpression()}{this.GetBlendingExpression()}";
				}
				return $"{this.MotionIdentifier} {this.GetPointDisplayString(this.CurrentPointExpression)}{this.GetBlendingExpression()}";
			}
		}

		#endregion

		// True while Clear, Initialize, OnCreated or OnLoaded run, so that OnPropertyChanged does
		// not convert point expressions when MotionType or IsRelative are set from code.
		private bool Initializing { get; set; }

		#region Public Methods

		// Sets type, kind and the relative flag under the Initializing guard, so no previous
		// expressions are saved or restored. It then removes both points and resets blending and
		// assignments, and the finally block resets the flag even if a step throws.
		public void Clear(MotionStatementType motionType, MotionKind motionKind, bool isRelative)
		{
			try
			{
				this.Initializing = true;
				this.SetMotionType(motionType);
				this.SetMotionKind(motionKind);
				this.IsRelative = isRelative;

				this.RemovePoint(true);
				this.RemoveHelpPoint(true);

				this.Blending1 = BlendingParameters.None;
				this.Blending2 = BlendingParameters.None;
				this.Assignments = string.Empty;
			}
			finally
			{
				this.Initializing = false;
			}

		}

		// Clear runs before the combination check, so an invalid request throws after the
		// statement has already taken the requested type and kind. Clear also resets Initializing,
		// which is why it is set again here.
		public void Initialize(MotionStatementType motionType, MotionKind motionKind)
		{
			this.Clear(motionType, motionKind, false);

			string errorMessage;
			if (!this.IsCombinationPossible(motionType, motionKind, out errorMessage))
			{
				throw new InvalidOperationException(errorMessage);
			}

			try
			{
				this.Initializing = true;
				this.Assignments = string.Empty;
				// Inside a path, the path's frame data is used; otherwise the frame data comes
				// from the robot controller.
				this.SetFrameData(this.ParentPath == null ? this.GetRobotController().ToFrameData() : this.ParentPath.ToFrameData());

				this.CreateDefaultPoints(motionType);
				this.EnsurePositionVariables();
			}
			finally
			{
				this.Initializing = false;
			}
		}

		// Works like the other Initialize overload, but takes a caller-given point. The parent
		// path's frame data wins over the frameData argument when a parent exists, and a null
		// point leaves the statement without a point.
		public void Initialize(MotionStatementType motionType, MotionKind motionKind, FrameData frameData, TelveVo.Create3D.IPositionFrame point)
		{
			this.Clear(motionType, motionKind, false);

			string errorMessage;
			if (!this.IsCombinationPossible(motionType, motionKind, out errorMessage))
			{
				throw new InvalidOperationException(errorMessage);
			}

			try
			{
				this.Initializing = true;
				this.Assignments = string.Empty;
				this.SetFrameData(this.ParentPath == null ? frameData : this.ParentPath.ToFrameData());

				this.RemoveHelpPoint(true);
				this.RemovePoint(true);
				if (point != null)
				{
					this.SetPoint(point);
				}

				this.EnsurePositionVariables();
			}
			finally
			{
				this.Initializing = false;
			}
		}

		public override string ToString()
		{
			return this.DisplayName;
		}

		// True only for CIRC statements that have a linked help point or a stored help point name
		// under "HelpPointExpression".
		public override bool CanTouchUpHelpPoint()
		{
			if (this.MotionType != MotionStatementType.Circ)
			{
				return false;
			}
			if (this.GetHelpPoint() != null)
			{
				return true;
			}

			string expression;
			return this.TryGetPositionName("HelpPointExpression", out expression);
		}

		// In absolute mode, a name that resolves to a program position links that position and its
		// frame data. In relative mode, or when the name does not resolve, base, tool and external
		// TCP are cleared and the text is stored as a raw expression.
		public void SetPointByKrlExpression(string krlExpression)
		{
			if (!this.IsRelative && this.TrySetPoint(krlExpression))
			{
				return;
			}

			this.CurrentBase = null;
			this.CurrentTool = null;
			this.CurrentExternalTcp = false;
			this.SetPointExpression(krlExpression, false);
		}

		// Works like SetPointByKrlExpression but leaves base, tool and external TCP unchanged,
		// since the help point shares the target's frame.
		public void SetHelpPointByKrlExpression(string krlExpression)
		{
			if (!this.IsRelative && TrySetHelpPoint(krlExpression))
			{
				return;
			}

			this.SetHelpPointExpression(krlExpression, false);
		}

		// Writes the enum name as a string to match the string-typed property created in
		// EnsureMotionProperties; the equality check skips the write when the kind is unchanged.
		public void SetMotionKind(MotionKind motionKind)
		{
			if (this.MotionKind == motionKind)
			{
				return;
			}

			this.SetEnumPropertyValue<string>("MotionKind", motionKind.ToString());
		}
		#endregion

		// Same pattern as SetMotionKind. Outside initialization, the change reaches
		// ConvertMotionType through OnPropertyChanged.
		public void SetMotionType(MotionStatementType motionType)
		{
			if (this.MotionType == motionType)
			{
				return;
			}

			this.SetEnumPropertyValue<string>("MotionType", motionType.ToString());
		}

		#region Protected Methods

		// Links the clone to the same help point and point as the original, help point first. It
		// does nothing when the original is not a MotionStatement.
		protected override void OnCloned(CustomStatementBase originalStatement)
		{
			var motionStatement = originalStatement as MotionStatement;
			if (motionStatement == null)
			{
				return;
			}
			var helpPoint = motionStatement.GetHelpPoint();
			if (helpPoint != null)
			{
				this.SetHelpPoint(helpPoint);
			}
			var point = motionStatement.GetPoint();
			if (point != null)
			{
				this.SetPoint(point);
			}
		}

		// Sets up a new statement under the Initializing guard: the resource name, all properties,
		// the icon and then blending None. The blending properties are created without a value, so
		// they are set here.
		protected override void OnCreated()
		{
			try
			{
				this.Initializing = true;
				base.OnCreated();
				this.Name = LanviTix.Programming.Statements.Properties.Resources.Motion;
				EnsureMotionProperties();
				EnsureBlendingProperties();
				UpdateIcon();

				Blending1 = BlendingParameters.None;
				Blending2 = BlendingParameters.None;
			}
			finally
			{
				this.Initializing = false;
			}
		}

		// Creates any motion properties missing from a loaded statement and refreshes the icon.
		// The blending properties are not ensured here, and their getters fall back to None.
		protected override void OnLoaded()
		{
			try
			{
				this.Initializing = true;
				base.OnLoaded();
				this.EnsureMotionProperties();
				this.UpdateIcon();
			}
			finally
			{
				this.Initializing = false;
			}
		}

		protected override void OnPropertyChanged(PropertyEventArgs e)
		{
			// Conversion runs only for a real value change outside initialization. The icon is
			// refreshed on every MotionType event, including during initialization.
			switch (e.Property.Name)
			{
				case "MotionType":
					if (!this.Initializing && e.ChangeType == PropertyChangeType.ValueChanged)
					{
						this.ConvertMotionType(e.OldValue, this.MotionType);
					}
					this.UpdateIcon();
					break;

				case "IsRelative":
					if (!this.Initializing && e.ChangeType == PropertyChangeType.ValueChanged)
					{
						this.ConvertIsRelative();
					}
					break;
			}
		}

		#endregion

		#region Private Methods
		// Fallback used when no previous expression is stored: a fixed offset literal in relative
		// mode, or the bare "XP" prefix in absolute mode.
		private static string GetDefaultExpression(bool isRelative)
		{
			return isRelative ? "{X 100, Y 100, Z 100}" : "XP";
		}

		// Runs after the flag has flipped. It first saves the expressions of the mode just left,
		// then restores those of the new mode. For example, going from absolute to relative saves
		// "XP6" under PreviousPointExpression, then restores PreviousRelativeExpression or the
		// default offset literal.
		private void ConvertIsRelative()
		{
			if (!this.IsRelative)
			{
				this.SetPropertyValue("PreviousRelativeExpression", this.GetPointExpression(false, true));
				if (this.MotionType == MotionStatementType.Circ)
				{
					this.SetPropertyValue("PreviousRelativeHelpExpression", this.GetPointExpression(true, true));
				}
			}
			else
			{
				this.SetPropertyValue("PreviousPointExpression", this.GetPointExpression(false, false));
				if (this.MotionType == MotionStatementType.Circ)
				{
					this.SetPropertyValue("PreviousPointHelpExpression", this.GetPointExpression(true, false));
				}
			}

			// Restores the saved expression of the new mode; SetPointByKrlExpression decides
			// whether it links a position or stays raw text.
			if (IsRelative)
			{
				this.SetPointByKrlExpression(this.GetPropertyValue<string>("PreviousRelativeExpression", GetDefaultExpression(this.IsRelative)));
				if (this.MotionType == MotionStatementType.Circ)
				{
					SetHelpPointByKrlExpression(this.GetPropertyValue<string>("PreviousRelativeHelpExpression", GetDefaultExpression(this.IsRelative)));
				}
			}
			else
			{
				this.SetPointByKrlExpression(this.GetPropertyValue<string>("PreviousPointExpression", GetDefaultExpression(this.IsRelative)));
				if (this.MotionType == MotionStatementType.Circ)
				{
					SetHelpPointByKrlExpression(this.GetPropertyValue<string>("PreviousPointHelpExpression", GetDefaultExpression(this.IsRelative)));
				}
			}
		}

		private void ConvertMotionType(object? old, MotionStatementType newValue)
		{
			MotionStatementType tmpValue;
			// The old value is parsed ignoring case; an unreadable or null old value stops the
			// conversion.
			if (old == null || !Enum.TryParse<MotionStatementType>(old.ToString(), true, out tmpValue))
			{
				return;
			}

			if (tmpValue == newValue)
			{
				return;
			}

			// Leaving CIRC saves the help point expression under the key for the current mode and
			// then removes the help point, so switching back can restore it.
			if (tmpValue == MotionStatementType.Circ)
			{
				this.SetPropertyValue(this.IsRelative ? "PreviousRelativeHelpExpression" : "PreviousPointHelpExpression", this.CurrentHelpPointExpression);

				this.RemoveHelpPoint(false);
			}
			// Entering CIRC restores the saved help point for the current mode, or the default
			// expression when none was saved.
			if (newValue == MotionStatementType.Circ)
			{
				string expression = this.GetPropertyValue<string>(this.IsRelative ? "PreviousRelativeHelpExpression" : "PreviousPointHelpExpression", GetDefaultExpression(this.IsRelative));
				SetHelpPointByKrlExpression(expression);
			}
			// Any change to or from Ptp clears Assignments; for example, Lin to Ptp clears them,
			// while Circ to Lin keeps them.
			if (tmpValue == MotionStatementType.Ptp || newValue == MotionStatementType.Ptp)
			{
				Assignments = string.Empty;
				return;
			}
		}

		// Creates each missing property with its default value and enum-based allowed values;
		// properties that already exist keep their values.
		private void EnsureMotionProperties()
		{
			var motionTypeProperty = this.GetProperty("MotionType");
			if (motionTypeProperty == null)
			{
				motionTypeProperty = this.CreateProperty(typeof(string), PropertyConstraintType.StepValues, "MotionType");
				motionTypeProperty.Value = DefaultMotionType;
				// The allowed values list every MotionStatementType name, including Spl for
				// classic kinds; IsCombinationPossible rejects that pairing during Initialize.
				foreach (var item in Enum.GetNames(typeof(MotionStatementType)))
				{
					motionTypeProperty.AllowedValues.Add(new PropertyAllowedValue(item, item, item));
				}
			}

			var motionKinkProperty = this.GetProperty("MotionKind");
			if (motionKinkProperty == null)
			{
				motionKinkProperty = this.CreateProperty(typeof(string), PropertyConstraintType.StepValues, "MotionKind");
				motionKinkProperty.Value = DefaultMotionKind;
				foreach (var item in Enum.GetNames(typeof(MotionKind)))
				{
					motionKinkProperty.AllowedValues.Add(new PropertyAllowedValue(item, item, item));
				}
			}

			var relativeProperty = this.GetProperty("IsRelative");
			if (relativeProperty == null)
			{
				relativeProperty = this.CreateProperty(typeof(bool), PropertyConstraintType.NoConstraints, "IsRelative");
				relativeProperty.Value = false;
			}

			relativeProperty = this.GetProperty("IsRelative");
			if (relativeProperty == null)
			{
				relativeProperty = this.CreateProperty(typeof(bool), PropertyConstraintType.NoConstraints, "IsRelative");
				relativeProperty.Value = false;
			}

			var relativeMotionRelationProperty = this.GetProperty("RelativeMotionRelation");
			if (relativeMotionRelationProperty == null)
			{
				relativeMotionRelationProperty = this.CreateProperty(typeof(string), PropertyConstraintType.StepValues, "RelativeMotionRelation");
				relativeMotionRelationProperty.Value = RelativeMotionRelation.None.ToString();
				foreach (var item in Enum.GetNames(typeof(RelativeMotionRelation)))
				{
					relativeMotionRelationProperty.AllowedValues.Add(new PropertyAllowedValue(item, item, item));
				}
			}

			var circAngleProperty = this.GetProperty("CircAngle");
			if (circAngleProperty == null)
			{
				circAngleProperty = this.CreateProperty(typeof(string), PropertyConstraintType.NoConstraints, "CircAngle");
				circAngleProperty.Value = string.Empty;
			}
		}

		// Both blending properties offer every BlendingParameters name but get no initial value
		// here.
		private void EnsureBlendingProperties()
		{
			var blending1Property = this.GetProperty("Blending1");
			if (blending1Property == null)
			{
				blending1Property = this.CreateProperty(typeof(string), PropertyConstraintType.StepValues, "Blending1");
				foreach (var item in Enum.GetNames(typeof(BlendingParameters)))
				{
					blending1Property.AllowedValues.Add(new PropertyAllowedValue(item, item, item));
				}
			}

			var blending2Property = this.GetProperty("Blending2");
			if (blending2Property == null)
			{
				blending2Property = this.CreateProperty(typeof(string), PropertyConstraintType.StepValues, "Blending2");
				foreach (var item in Enum.GetNames(typeof(BlendingParameters)))
				{
					blending2Property.AllowedValues.Add(new PropertyAllowedValue(item, item, item));
				}
			}
		}

		private void UpdateIcon()
		{
			// Each known type maps to its expert icon; unknown values get a fallback icon set
			// through the two-argument overload.
			switch (this.MotionType)
			{
				case MotionStatementType.Lin:
					this.SetPropertyValue<string>("icon", Icons.IconNames.LinExpertStatementIcon, false);
					break;

				case MotionStatementType.Ptp:
					this.SetPropertyValue<string>("icon", Icons.IconNames.JointExpertStatementIcon, false);
					break;

				case MotionStatementType.Circ:
					this.SetPropertyValue<string>("icon", Icons.IconNames.CircExpertStatementIcon, false);
					break;

				case MotionStatementType.Spl:
					this.SetPropertyValue<string>("icon", Icons.IconNames.SplineExpertStatementIcon, false);
					break;

				default:
					this.SetPropertyValue<string>("icon", "MessageBox/Hand");
					break;
			}
		}

		private string GetBlendingExpression()
		{
			// Each non-None value adds a space and its upper-cased name, so Blending1 None and
			// Blending2 set give only Blending2's part.
			var x = this.Blending1 != BlendingParameters.None ? " " + Enum.GetName(typeof(BlendingParameters), this.Blending1).ToUpperInvariant() : string.Empty;
			var y = this.Blending2 != BlendingParameters.None ? " " + Enum.GetName(typeof(BlendingParameters), this.Blending2).ToUpperInvariant() : string.Empty;
			return x + y;
		}

		private string GetRelativeMotionRelation()
		{
			// Only the base and tool relations add a suffix; every other value adds nothing.
			switch (this.RelativeMotionRelation)
			{
				case RelativeMotionRelation.RelativeBase:
					return " #BASE";
				case RelativeMotionRelation.RelativeTool:
					return " #TOOL";
			}
			return string.Empty;
		}

		private string GetCircAngleExpression()
		{
			if (!string.IsNullOrWhiteSpace(this.CircAngle))
			{
				return ", CA " + this.CircAngle;
			}
			return string.Empty;
		}

		// Callers pass results of GetPointExpression, which are never null. A value of 30
		// characters is shown in full, and one of 31 becomes "{...}".
		private string GetPointDisplayString(string? value, int length = 30)
		{
			if (value.Length <= length)
			{
				return value;
			}
			return "{...}";
		}

		// Relative mode always returns the stored raw expression. Absolute mode prefers the linked
		// position's prefix plus name and falls back to the raw expression. Missing values become
		// an empty string.
		private string GetPointExpression(bool helpPoint, bool relative)
		{
			if (helpPoint)
			{
				if (relative)
				{
					return this.GetHelpPointExpression() ?? string.Empty;
				}
				var point = this.GetHelpPoint();
				if (point != null)
				{
					return $"{point.GetPrefix()}{point.Name}";
				}
				return this.GetHelpPointExpression() ?? string.Empty;
			}

			if (relative)
			{
				return this.GetPointExpression() ?? string.Empty;
			}
			var point2 = this.GetPoint();
			if (point2 != null)
			{
				return $"{point2.GetPrefix()}{point2.Name}";
			}
			return this.GetPointExpression() ?? string.Empty;
		}

		private bool TrySetPoint(string krlExpression)
		{
			// Only spaces are trimmed before the name lookup; with no routine or program the
			// result is null and the method returns false.
			var point = this.Routine?.Program?.GetPositionByKrlName(krlExpression.Trim(' '));
			if (point == null)
			{
				return false;
			}

			FrameData frameData;
			// Uses the position's own frame data when available, otherwise the world frame, so the
			// statement frame always matches the linked point.
			if (point.TryGetFrameDataInfo(true, out frameData))
			{
				this.SetFrameData(frameData);
				this.SetPoint(point, true);
			}
			else
			{
				this.SetFrameData(FrameData.World);
				this.SetPoint(point, true);
			}
			return true;
		}

		private bool TrySetHelpPoint(string krlExpression)
		{
			// Unlike TrySetPoint, the frame data is left unchanged, because the help point follows
			// the target's frame.
			var point = this.Routine?.Program?.GetPositionByKrlName(krlExpression.Trim(' '));
			if (point == null)
			{
				return false;
			}

			this.SetHelpPoint(point);
			return true;
		}

		// Has the program variable manager ensure variables for each linked point; unlinked or
		// raw-expression points are skipped.
		private void EnsurePositionVariables()
		{
			var helpPoint = this.GetHelpPoint();
			if (helpPoint != null)
			{
				this.Environment.ProgramVariableManager.GetVariables(this).EnsurePositionVariables(helpPoint);
			}
			var point = this.GetPoint();
			if (point != null)
			{
				this.Environment.ProgramVariableManager.GetVariables(this).EnsurePositionVariables(point);
			}
		}

		// Classic SPL is rejected. Inside a spline block, the kind must be Spline, a PTP block
		// allows only Ptp, and a spline block forbids Ptp. For example, a Lin in a PTP block fails
		// with "Lin is not allowed in PTP spline blocks."
		private bool IsCombinationPossible(MotionStatementType motionType, MotionKind motionKind, out string errorMessage)
		{
			errorMessage = null;
			if (motionKind == MotionKind.Classic && motionType == MotionStatementType.Spl)
			{
				errorMessage = "SPL is not available for classical motions.";
				return false;
			}
			var splineBlockType = this.ParentSplineBlock?.SplineBlockType;
			if (splineBlockType != null)
			{
				if (motionKind != MotionKind.Spline)
				{
					errorMessage = $"{motionKind} motion kind is not allowed in spline blocks.";
					return false;
				}
				if (splineBlockType == MotionSplineBlockType.Ptp && motionType != MotionStatementType.Ptp)
				{
					errorMessage = $"{motionType} is not allowed in PTP spline blocks.";
					return false;
				}
				if (splineBlockType == MotionSplineBlockType.Spline && motionType == MotionStatementType.Ptp)
				{
					errorMessage = $"{motionType} is not allowed in spline blocks.";
					return false;
				}
			}
			return true;
		}
		#endregion
	}
}
