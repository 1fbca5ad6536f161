/*
 * Keeps a robot motion statement and the inline form that describes it in step, in both
 * directions. The form is created lazily from the stored identifier the first time GetInlineForm
 * runs, or it is put in place by the Initialize, ConvertTo, CopyFrom and Assign paths, which all
 * end in Assign. Changes made inside Update or Assign raise an edit counter, and the statement and
 * form event handlers skip their work while IsEditing is true, so a change copied one way is not
 * copied back. A reader/writer lock guards loading and swapping the form. After each swap or load,
 * UpdateNameAndIcon refreshes the name, icon and display text, but only in the Created state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using TelveVo.Create3D;
using Landalia.Logging;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.Properties;
using LanviTix.Utils.Utilities;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.InlineForms;
using BelneVel.Krl2.DataModel;

namespace LanviTix.Programming.TechnologyCore.Statements
{
	public class InlineFormMotionStatement : LanviTixPositionStatement, ICustomDisplayName, IPropertyBoxProvider, ITechnologyStatement, ILanviTixStatement, IStatement, INamed, IPropertyContainer, IBatchModeObject, IWrapper, IDisposable, IApiType, ICloneable<IStatement>, ICloneable, ILanviTixPathElement, ICustomIcon, ILanviTixLoadStatement
	{
		/// <summary>
		/// Set in the static constructor and used only by LogPositionChanges.
		/// </summary>
		private static readonly ILogger Logger;

		/// <summary>
		/// One entry per non-position variable parameter of the current form. The entries are
		/// filled in when a form is loaded or assigned, and ClearCurrentInlineForm disposes and
		/// empties them.
		/// </summary>
		private readonly List<VariableReferenceSynchronization> currentReferenceSynchronizations;

		/// <summary>
		/// NoRecursion means the same thread cannot enter this lock again. GetInlineForm therefore
		/// skips the lock while IsEditing is true, and it refreshes the name and icon only after
		/// the lock has been released.
		/// </summary>
		private readonly ReaderWriterLockSlim inlineFormAccess;

		/// <summary>
		/// Stays null until a form is loaded or assigned. While an edit is open it is read without
		/// the lock.
		/// </summary>
		private IMotionInlineForm currentInlineForm;

		/// <summary>
		/// Depth of nested BeginEdit/EndEdit pairs. It is changed through Interlocked, and
		/// IsEditing is true while it is above zero.
		/// </summary>
		private int editingCounter;

		/// <summary>
		/// Filled in lazily by the TechnologyEnvironment getter unless a value was set first.
		/// </summary>
		private ITechnologyStatementEnvironment technologyEnvironment;

		/// <summary>
		/// Nothing is loaded here. The form is created on the first GetInlineForm call, once an
		/// identifier is present.
		/// </summary>
		public InlineFormMotionStatement()
		{
			inlineFormAccess = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
			currentInlineForm = null;
			currentReferenceSynchronizations = new List<VariableReferenceSynchronization>(0);
			editingCounter = 0;
			IsEditing = false;
		}

		/// <summary>
		/// Indicator that the command inline form is currently edited.
		/// </summary>
		public bool IsEditing { get; private set; }

		/// <summary>
		/// Raised by the DisplayName setter only when the value actually changes. It is raised
		/// after the write, outside the Update block.
		/// </summary>
		public event EventHandler DisplayNameChanged;

		/// <summary>
		/// Gets the icon name.
		/// </summary>
		public string IconName
		{
			get
			{
				// Stored as the statement property "icon". It reads as an empty string when that
				// property is missing.
				return StatementExtensions.GetPropertyValue(this, "icon", string.Empty);
			}
			private set
			{
				// The check compares the incoming value, not the adjusted path that is stored,
				// against the current value.
				if (!(IconName == value))
				{
					// The write runs inside Update so that OnPropertyChanged ignores this change
					// instead of pushing it into the form.
					Update(delegate
					{
						StatementExtensions.SetPropertyValue(this, "icon", IconsHelper.GetAdjustedIconPath(value, InlineForm?.GetType()), false);
					});
				}
			}
		}

		/// <summary>
		/// Gets the display name.
		/// </summary>
		public string DisplayName
		{
			get
			{
				return StatementExtensions.GetPropertyValue(this, "DisplayName", string.Empty);
			}
			// The property write is wrapped in Update so OnPropertyChanged skips it. The event is
			// then raised once the edit is closed.
			private set
			{
				if (!(DisplayName == value))
				{
					Update(delegate
					{
						StatementExtensions.SetPropertyValue(this, "DisplayName", value);
					});
					this.DisplayNameChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Forces the lazy load, so after loading the form exists and GetInlineForm refreshes the
		/// name and icon.
		/// </summary>
		public void LoadingCompleted()
		{
			GetInlineForm();
		}

		/// <summary>
		/// Built from this statement on every access, so it follows the statement's current state.
		/// </summary>
		private IInlineFormInitializationValueProvider InitializationValueProvider
		{
			get
			{
				return InlineFormInitializationValueProvider.ForStatement(this);
			}
		}

		/// <summary>
		/// Reaches the handler through TechnologyEnvironment, which may create the default
		/// environment on first use.
		/// </summary>
		private IInlineFormHandler InlineFormHandler
		{
			get
			{
				return TechnologyEnvironment.InlineFormHandler;
			}
		}

		private IInlineFormVariablesHandler VariablesHandler
		{
			get
			{
				return InlineFormHandler.VariablesHandler;
			}
		}

		private IInlineFormVariablesProvider VariablesProvider
		{
			get
			{
				return InlineFormVariablesProvider.ForStatement(this);
			}
		}

		#region ILanviTixPathElement

		public ILanviTixPathStatement ParentPath
		{
			get
			{
				return StatementWalker.GetParent<ILanviTixPathStatement>(this);
			}
		}

		public PathElementType ElementType
		{
			get
			{
				// Pairs the fixed "MOTION" kind with MotionIdentifier. For example, a spline LIN
				// gives ("MOTION", "SLIN").
				return new PathElementType("MOTION", MotionIdentifier);
			}
		}
		#endregion


		#region IPropertyBoxProvider

		public IPropertyBox GetProperties()
		{
			// Properties are shown through a new box built from this statement and the
			// environment's program observer.
			return new InlineFormMotionStatementProperties(this, base.Environment.ProgramsObserver);
		}
		#endregion


		#region ITechnologyStatement

		public ITechnologyManager TechnologyManager
		{
			get
			{
				return TechnologyEnvironment.TechnologyManager;
			}
		}

		/// <summary>
		/// Returns null while the statement is being removed or deserialized. It also returns null
		/// when the identifier is empty, because then nothing is loaded.
		/// </summary>
		public IInlineForm GetInlineForm()
		{
			if (base.State == StatementState.Removing || base.State == StatementState.Deserializing)
			{
				return null;
			}
			// Handlers and synchronization code run during Assign or LoadInlineForm, where the
			// write lock is already held or an edit is open. Returning the field here avoids
			// re-entering a NoRecursion lock.
			if (IsEditing)
			{
				return currentInlineForm;
			}
			bool isNewlyLoaded = false;
			// This is a double-checked load. The null test runs under an upgradeable read, and
			// EnsureLoadedInlineForm upgrades to the write lock and tests again.
			inlineFormAccess.EnterUpgradeableReadLock();
			try
			{
				if (currentInlineForm == null && !string.IsNullOrEmpty(InlineFormIdentifier))
				{
					isNewlyLoaded = EnsureLoadedInlineForm();
				}
				return currentInlineForm;
			}
			finally
			{
				inlineFormAccess.ExitUpgradeableReadLock();
				// UpdateNameAndIcon calls GetInlineForm itself, so it must run after the
				// upgradeable lock is released. Otherwise this thread would try to enter the lock
				// a second time.
				if (isNewlyLoaded)
				{
					UpdateNameAndIcon();
				}
			}
		}

		public ITechnologyStatementEnvironment TechnologyEnvironment
		{
			get
			{
				// CreateTechnologyStatementEnvironment is virtual, so subclasses can supply
				// another environment. A value set earlier through the setter takes precedence.
				return technologyEnvironment ?? (technologyEnvironment = CreateTechnologyStatementEnvironment());
			}
			set
			{
				technologyEnvironment = value;
			}
		}

		#endregion

		#region IMotionStatement

		public IMotionInlineForm InlineForm
		{
			get
			{
				// A loaded form that is not an IMotionInlineForm fails this cast. A null result
				// passes through as null.
				return (IMotionInlineForm)GetInlineForm();
			}
		}

		public string InlineFormIdentifier
		{
			get
			{
				// The "BasisTech/PTP" default applies only when the property is missing. OnCreated
				// adds the property with an empty value, and GetInlineForm loads nothing for an
				// empty identifier.
				return StatementExtensions.GetPropertyValue(this, "InlineFormIdentifier", "BasisTech/PTP");
			}
			set
			{
				StatementExtensions.SetPropertyValue(this, "InlineFormIdentifier", value);
			}
		}

		public string MotionIdentifier
		{
			get
			{
				// Adds the "S" prefix for spline kinds. For example, Circ with Classic gives
				// "CIRC" and Circ with Spline gives "SCIRC". SPL ignores the kind, and other types
				// use their enum name.
				return MotionType switch
				{
					MotionStatementType.Lin => MotionKind == MotionKind.Classic ? "LIN" : "SLIN", 
					MotionStatementType.Ptp => MotionKind == MotionKind.Classic ? "PTP" : "SPTP", 
					MotionStatementType.Circ => MotionKind == MotionKind.Classic ? "CIRC" : "SCIRC", 
					MotionStatementType.Spl => "SPL", 
					_ => MotionType.ToString(), 
				};
			}
		}

		public override MotionKind MotionKind
		{
			get
			{
				// Reads as Spline while the statement is being created or when no form exists. The
				// default arm also maps Spl to Spline.
				if (base.State == StatementState.Creating || InlineForm == null)
				{
					return MotionKind.Spline;
				}
				return InlineForm.Motion switch
				{
					Motion.Lin => MotionKind.Classic, 
					Motion.Ptp => MotionKind.Classic, 
					Motion.Circ => MotionKind.Classic, 
					Motion.SLin => MotionKind.Spline, 
					Motion.SPtp => MotionKind.Spline, 
					Motion.SCirc => MotionKind.Spline, 
					_ => MotionKind.Spline, 
				};
			}
		}

		public override MotionStatementType MotionType
		{
			get
			{
				// The classic and spline variants of a move map to the same type, for example both
				// Lin and SLin map to Lin. Without a form the type reads as Ptp.
				if (base.State == StatementState.Creating || InlineForm == null)
				{
					return MotionStatementType.Ptp;
				}
				return InlineForm.Motion switch
				{
					Motion.Ptp => MotionStatementType.Ptp, 
					Motion.Lin => MotionStatementType.Lin, 
					Motion.SLin => MotionStatementType.Lin, 
					Motion.Circ => MotionStatementType.Circ, 
					Motion.SCirc => MotionStatementType.Circ, 
					Motion.SPtp => MotionStatementType.Ptp, 
					Motion.Spl => MotionStatementType.Spl, 
					_ => MotionStatementType.Unknown, 
				};
			}
		}

		public string MovementDataName
		{
			get
			{
				return StatementExtensions.GetPropertyValue(this, "MovementDataName");
			}
			set
			{
				StatementExtensions.SetPropertyValue(this, "MovementDataName", value);
			}
		}

		public ISplineBlockStatement ParentSplineBlock
		{
			get
			{
				// Null when the enclosing path statement is not a spline block.
				return ParentPath as ISplineBlockStatement;
			}
		}

		#endregion IMotionStatement

		/// <summary>
		/// Mirrors the base Name. The setter writes inside Update, so OnPropertyChanged does not
		/// treat the rename as a user edit.
		/// </summary>
		public string ShortName
		{
			get
			{
				return base.Name;
			}
			private set
			{
				if (!(base.Name == value))
				{
					Update(delegate
					{
						base.Name = value;
					});
				}
			}
		}

		public int StatementVersion
		{
			get
			{
				// Reads 0 when the property is missing. OnCreated sets it to 1 and hides it.
				return StatementExtensions.GetPropertyValue(this, "StatementVersion", 0);
			}
			private set
			{
				StatementExtensions.SetPropertyValue(this, "StatementVersion", value);
			}
		}

		/// <summary>
		/// Assigns the specified inline form to the statement replacing possible others.
		/// </summary>
		/// <param name="inlineForm">New inline form or <c>null</c> for no inline form.</param>
		public void Assign(IMotionInlineForm inlineForm)
		{
			try
			{
				// The edit is opened before the lock is taken, so any GetInlineForm call triggered
				// by the synchronization below returns the field instead of locking again.
				BeginEdit();
				inlineFormAccess.EnterWriteLock();
				// Unhooks the old form and disposes its reference synchronizations before anything
				// of the new form is attached.
				ClearCurrentInlineForm();
				if (inlineForm != null)
				{
					// The statement takes its values from the new form before the form is stored
					// and its events are hooked. Changes made during this step therefore raise no
					// handler calls.
					InlineFormHandler.Synchronize(inlineForm, this, InlineFormSynchronizationDirection.IlfToStatement);
					currentReferenceSynchronizations.AddRange(CreateVariableReferenceSynchronizations(inlineForm));
					currentInlineForm = inlineForm;
					currentInlineForm.PropertyChanged += OnInlineFormPropertyChanged;
					currentInlineForm.ParameterChanged += OnInlineFormParameterChanged;
					currentInlineForm.ParameterAdded += OnInlineFormParameterAdded;
					currentInlineForm.ParameterRemoved += OnInlineFormParameterRemoved;
				}
			}
			finally
			{
				// The name and icon refresh happens after both the lock and the edit are closed,
				// because it goes through the normal GetInlineForm path.
				inlineFormAccess.ExitWriteLock();
				EndEdit();
				UpdateNameAndIcon();
			}
		}

		/// <summary>
		/// Convert the current inline form to another one.
		/// </summary>
		/// <param name="inlineFormIdentifier">
		/// The target statement identifier without parameters.
		/// </param>
		public void ConvertTo(string inlineFormIdentifier)
		{
			// A null or empty identifier converts to no form, which clears the current one.
			if (string.IsNullOrEmpty(inlineFormIdentifier))
			{
				ConvertTo((IMotionInlineForm)null);
				return;
			}
			// A bare name gets the BasisTech technology, so "SLIN" becomes "BasisTech/SLIN". A
			// name with a slash such as "X/Y" is used unchanged.
			string text = (inlineFormIdentifier.Contains("/") ? inlineFormIdentifier : ("BasisTech/" + inlineFormIdentifier));
			// If the handler cannot create the form, a NotAvailableMotionInlineForm placeholder
			// with the same identifier takes its place.
			IMotionInlineForm target = ((IMotionInlineForm)InlineFormHandler.Create(this.GetRobot(), text, refresh: true)) ?? new NotAvailableMotionInlineForm(text);
			ConvertTo(target);
		}

		/// <summary>
		/// Converts this inline form to the specified one.
		/// </summary>
		/// <param name="targetInlineForm">
		/// New inline form or <c>null</c> to convert to no form.
		/// </param>
		public void ConvertTo(IMotionInlineForm targetInlineForm)
		{
			IInlineForm inlineForm = GetInlineForm();
			// The statement properties named after the old form's parameters are removed first, so
			// properties that no longer have a parameter do not remain.
			RemoveIlfParameters(inlineForm);
			if (targetInlineForm == null)
			{
				Assign(null);
				return;
			}
			// The target joins or leaves the parent spline block before its values are computed.
			RefreshInlineFormParent(targetInlineForm);
			if (inlineForm != null)
			{
				// With an existing form, its values are carried over into the target. Otherwise
				// the target is initialized from the statement.
				InlineFormHandler.Convert(inlineForm, targetInlineForm, InitializationValueProvider, VariablesProvider);
			}
			else
			{
				InlineFormHandler.Initialize(targetInlineForm, InitializationValueProvider, VariablesProvider);
			}
			Assign(targetInlineForm);
		}

		/// <summary>
		/// Copies from the specified inline form.
		/// </summary>
		/// <param name="sourceIlf">The source inline form.</param>
		public void CopyFrom(IInlineForm sourceIlf)
		{
			// A new form of the same technology and name as the source is created for this
			// statement's robot, so the copy is not shared with the source statement.
			IMotionInlineForm motionInlineForm = (IMotionInlineForm)InlineFormHandler.Create(this.GetRobot(), sourceIlf.Technology.Name, sourceIlf.Name);
			RefreshInlineFormParent(motionInlineForm);
			InlineFormHandler.Copy(sourceIlf, motionInlineForm, VariablesProvider);
			Assign(motionInlineForm);
		}

		public IPositionFrame CreateCustomPosition()
		{
			// Uses the field directly, so this returns null when the form has not been loaded yet
			// or cannot create custom positions.
			if (!(currentInlineForm is ICustomPositionHandler customPositionHandler))
			{
				return null;
			}
			try
			{
				IVariableCommandParameter variableCommandParameter = customPositionHandler.CreatePosition();
				if (variableCommandParameter == null)
				{
					return null;
				}
				return TouchUpPosition(variableCommandParameter);
			}
			finally
			{
				// Runs in a finally block, so the name and icon are refreshed even when no
				// position was created or an exception escaped.
				UpdateNameAndIcon();
			}
		}

		/// <summary>
		/// Initializes the statement with the specified motion type and kind.
		/// </summary>
		/// <param name="motionType">
		/// The motion type.
		/// </param>
		/// <param name="kind">
		/// The motion kind.
		/// </param>
		public void Initialize(MotionStatementType motionType, MotionKind kind)
		{
			// Builds the name from the type and kind, for example Ptp with Spline gives "SPTP",
			// and looks it up in the BasisTech technology.
			IMotionInlineForm inlineForm = (IMotionInlineForm)InlineFormHandler.Create(this.GetRobot(), "BasisTech", GetInlineFormName(motionType, kind));
			Initialize(inlineForm);
		}

		/// <summary>
		/// Initializes the motion statement inline form depending on the passed identifier
		/// (path is prepended in case it is missing).
		/// </summary>
		public void Initialize(string inlineFormIdentifier)
		{
			// Unlike ConvertTo(string), a null identifier is rejected here rather than treated as
			// clearing the form.
			if (inlineFormIdentifier == null)
			{
				throw new ArgumentNullException("inlineFormIdentifier");
			}
			string text = (inlineFormIdentifier.Contains("/") ? inlineFormIdentifier : ("BasisTech/" + inlineFormIdentifier));
			IMotionInlineForm inlineForm = ((IMotionInlineForm)InlineFormHandler.Create(this.GetRobot(), text, refresh: true)) ?? new NotAvailableMotionInlineForm(text);
			Initialize(inlineForm);
		}

		/// <summary>
		/// Initializes the motion statement based on the specified inline form.
		/// </summary>
		/// <param name="inlineForm">The inline form to use for initialization.</param>
		public void Initialize(IMotionInlineForm inlineForm)
		{
			// A null form skips initialization, and Assign(null) then clears the current form.
			if (inlineForm != null)
			{
				RefreshInlineFormParent(inlineForm);
				InlineFormHandler.Initialize(inlineForm, InitializationValueProvider, VariablesProvider);
			}
			Assign(inlineForm);
		}

		/// <summary>
		/// Initializes the statement with the specified position.
		/// </summary>
		/// <param name="motionType">The motion type.</param>
		/// <param name="kind">The motion kind.</param>
		/// <param name="motionStatement">The motion statement to take the values from.</param>
		public void Initialize(MotionStatementType motionType, MotionKind kind, MotionStatement motionStatement)
		{
			IMotionInlineForm motionInlineForm = (IMotionInlineForm)InlineFormHandler.Create(this.GetRobot(), "BasisTech", GetInlineFormName(motionType, kind));
			RefreshInlineFormParent(motionInlineForm);
			// Variables are not synchronized at this point. They are ensured once below, after the
			// point, help point and frame values have been copied in.
			InlineFormHandler.Initialize(motionInlineForm, InitializationValueProvider, VariablesProvider, synchronizeVariables: false);
			// The help point and target point come over as both a name and a KRL value. Each is
			// copied only when the source statement has it.
			IPositionFrame helpPoint = motionStatement.GetHelpPoint();
			if (helpPoint != null)
			{
				motionInlineForm.GetParameter("HelpPointName").Value = helpPoint.Name;
				motionInlineForm.GetParameter("HelpPoint").Value = helpPoint.ToKrlModelPoint();
			}
			IPositionFrame point = motionStatement.GetPoint();
			if (point != null)
			{
				motionInlineForm.GetParameter("PointName").Value = point.Name;
				motionInlineForm.GetParameter("Point").Value = point.ToKrlModelPoint();
			}
			// Tool, base and external TCP settings are converted from the source statement's frame
			// data into KRL index values.
			FrameData frameData = motionStatement.ToFrameData();
			motionInlineForm.SetParameterValue("ToolIndex", frameData.ToToolKrlIndex());
			motionInlineForm.SetParameterValue("BaseIndex", frameData.ToBaseKrlIndex());
			motionInlineForm.SetParameterValue("IsExternalTcp", frameData.IsExternalTcp);
			VariablesHandler.EnsureVariables(motionInlineForm, VariablesProvider);
			Assign(motionInlineForm);
		}

		/// <summary>
		/// Initializes the motion statement inline form to a CIRC
		/// with default values.
		/// </summary>
		public void InitializeToClassicCirc()
		{
			Initialize(MotionStatementType.Circ, MotionKind.Classic);
		}

		/// <summary>
		/// Initializes the motion statement inline form to a LIN
		/// with default values.
		/// </summary>
		public void InitializeToClassicLin()
		{
			Initialize(MotionStatementType.Lin, MotionKind.Classic);
		}

		/// <summary>
		/// Initializes the motion statement inline form to a PTP
		/// with default values.
		/// </summary>
		public void InitializeToClassicPtp()
		{
			Initialize(MotionStatementType.Ptp, MotionKind.Classic);
		}

		/// <summary>
		/// Initializes the motion statement inline form to a SPL
		/// with default values.
		/// </summary>
		public void InitializeToSpl()
		{
			// SPL has no classic form, and GetInlineFormName returns "SPL" whatever kind is
			// passed.
			Initialize(MotionStatementType.Spl, MotionKind.Spline);
		}

		/// <summary>
		/// Initializes the motion statement inline form to a SCIRC
		/// with default values.
		/// </summary>
		public void InitializeToSplineCirc()
		{
			Initialize(MotionStatementType.Circ, MotionKind.Spline);
		}

		/// <summary>
		/// Initializes the motion statement inline form to a SLIN
		/// with default values.
		/// </summary>
		public void InitializeToSplineLin()
		{
			Initialize(MotionStatementType.Lin, MotionKind.Spline);
		}

		/// <summary>
		/// Initializes the motion statement inline form to a SPTP
		/// with default values.
		/// </summary>
		public void InitializeToSplinePtp()
		{
			Initialize(MotionStatementType.Ptp, MotionKind.Spline);
		}

		/// <summary>
		/// Switches the point between global and module scope, giving the help point and target
		/// point new unique names where the old name cannot be kept.
		/// </summary>
		public void MovePosition(bool becameGlobal)
		{
			Update(delegate
			{
				IInlineForm inlineForm = GetInlineForm();
				inlineForm.SetParameterValue("IsGlobal", becameGlobal);
				// The help point is checked only when the form has that parameter. The target
				// point is always checked.
				if (inlineForm.ContainsParameter("HelpPoint") && IsNewPositionNameRequired(inlineForm.GetParameterValue<string>("HelpPointName"), becameGlobal, inlineForm.GetParameterValue<IKrlStruct>("HelpPoint")))
				{
					VariablesHandler.SetUniqueName(inlineForm.GetParameter("HelpPointName"), inlineForm, VariablesProvider);
				}
				if (IsNewPositionNameRequired(inlineForm.GetParameterValue<string>("PointName"), becameGlobal, inlineForm.GetParameterValue<IKrlStruct>("Point")))
				{
					VariablesHandler.SetUniqueName(inlineForm.GetParameter("PointName"), inlineForm, VariablesProvider);
				}
				// After renaming, the statement takes the updated values from the form, and the
				// variables are created under the new names.
				InlineFormHandler.Synchronize(inlineForm, this, InlineFormSynchronizationDirection.IlfToStatement);
				VariablesHandler.EnsureVariables(inlineForm, VariablesProvider);
			});
			// Runs after the Update block, so the refresh sees IsEditing false.
			UpdateNameAndIcon();
		}

		/// <summary>
		/// Sets whether or not this statement uses joint- or cartesian values.
		/// </summary>
		/// <param name="isCartesian"><c>true</c> if target position is cartesian based; otherwise joint based.</param>
		public void SetIsCartesianPoint(bool isCartesian)
		{
			// Preconditions: joint targets are allowed only for PTP, a point must exist, and no
			// other statement may share it.
			if (MotionType != MotionStatementType.Ptp && !isCartesian)
			{
				throw new InvalidOperationException("Only PTP is allowed to move joint based.");
			}
			IPositionFrame point = GetPoint();
			if (point == null)
			{
				throw new InvalidOperationException("No point specified.");
			}
			if (point.Statements.Count > 1)
			{
				throw new InvalidOperationException("Point is used from multiple statements.");
			}
			// A point that is already in the requested mode is left untouched.
			if (point.IsJointsPosition() && !isCartesian)
			{
				return;
			}
			if (!point.IsJointsPosition() && isCartesian)
			{
				return;
			}
			Update(delegate
			{
				IInlineForm inlineForm = GetInlineForm();
				if (isCartesian)
				{
					// The Cartesian pose is computed from the joint values with this statement's
					// current frame data and robot controller, and is then written to the form as
					// a KRL position.
					point.TransformationInReference = point.ToJointValues().TransformationInReference(new FrameData(this), this.GetRobotController());
					inlineForm.GetParameter("Point").Value = point.ToKrlModelPos(point.GetPositionParts());
					point.SetIsJointsPosition(isJointsPosition: false);
				}
				else
				{
					inlineForm.GetParameter("Point").Value = point.ToKrlModelJoints(new FrameData(this), point.GetPositionParts());
					point.SetIsJointsPosition(isJointsPosition: true);
				}
				// After conversion the statement's frame data is reset to World, and the form and
				// variables are brought in line with it.
				this.SetFrameData(FrameData.World);
				InlineFormHandler.Synchronize(inlineForm, this, InlineFormSynchronizationDirection.IlfToStatement);
				VariablesHandler.EnsureVariables(inlineForm, VariablesProvider);
			});
		}

		/// <summary>
		/// Updates the statement inside the modifying block.
		/// </summary>
		/// <param name="updateAction">Method to call modifying the statement.</param>
		public void Update(Action updateAction)
		{
			// Nested calls are allowed. Each one raises the edit counter, and IsEditing turns
			// false only when the outermost call ends.
			if (updateAction == null)
			{
				throw new ArgumentNullException("updateAction");
			}
			try
			{
				BeginEdit();
				updateAction();
			}
			finally
			{
				// The finally block keeps the counter balanced when the action throws, so the
				// statement does not stay in edit mode.
				EndEdit();
			}
		}

		/// <summary>
		/// Uses the specified point as the statements target point.
		/// </summary>
		/// <param name="point">The new point.</param>
		public void UsePoint(IPositionFrame point)
		{
			Update(delegate
			{
				IInlineForm inlineForm = GetInlineForm();
				// The old point is released before the new one is attached, so a point used only
				// by this statement keeps this statement's frame data.
				ReleaseOldPoint();
				// The statement takes the point's frame data when the point has any, otherwise
				// World, and that frame data is written to the form before the point values.
				this.SetFrameData(point.TryGetFrameDataInfo(resolveDefaults: true, out var frameData) ? frameData : FrameData.World);
				InlineFormHandler.SynchronizeFrameData(inlineForm, this, InlineFormSynchronizationDirection.StatementToIlf);
				inlineForm.GetParameter("PointName").Value = point.Name;
				inlineForm.GetParameter("Point").Value = point.ToKrlModelPoint();
				// The statement is then synchronized back from the form, and the variables for the
				// new point name are ensured.
				InlineFormHandler.Synchronize(inlineForm, this, InlineFormSynchronizationDirection.IlfToStatement);
				VariablesHandler.EnsureVariables(inlineForm, VariablesProvider);
			});
		}

		protected virtual ITechnologyStatementEnvironment CreateTechnologyStatementEnvironment()
		{
			return TechnologyStatementEnvironment.Default;
		}

		/// <inheritdoc />
		protected override void OnCloned(CustomStatementBase originalStatement)
		{
			// Reads base.OriginalStatement rather than the parameter. Nothing is copied unless the
			// original is another InlineFormMotionStatement that has a form.
			if (!(base.OriginalStatement is InlineFormMotionStatement inlineFormMotionStatement))
			{
				return;
			}
			IInlineForm inlineForm = inlineFormMotionStatement.GetInlineForm();
			if (inlineForm != null)
			{
				CopyFrom(inlineForm);
			}
		}

		/// <inheritdoc />
		protected override void OnCreated()
		{
			base.OnCreated();
			// The identifier property is created empty, so a new statement loads no form until an
			// identifier is set or one of the Initialize methods runs.
			this.EnsureProperty<string>("InlineFormIdentifier", PropertyConstraintType.NoConstraints, delegate(IProperty p)
			{
				p.Value = string.Empty;
			});
			this.EnsureProperty<int>("StatementVersion", PropertyConstraintType.NoConstraints, delegate(IProperty p)
			{
				p.Value = 1;
				p.IsVisible = false;
			});
			UpdateNameAndIcon();
		}

		protected void OnInlineFormParameterChanged(object sender, ParameterChangedEventArgs e)
		{
			// Changes made by this statement's own synchronization arrive while IsEditing is true
			// and are dropped here, which stops copying back and forth.
			if (!IsEditing)
			{
				Update(delegate
				{
					InlineFormHandler.SynchronizeParameter(e.Parameter, this);
				});
				// A change to tool index, base index or external TCP also copies the form's frame
				// data back into the statement.
				if (IsFrameDataParameter(e.Parameter.Name))
				{
					Update(delegate
					{
						InlineFormHandler.SynchronizeFrameData(GetInlineForm(), this, InlineFormSynchronizationDirection.IlfToStatement);
					});
				}
			}
		}

		/// <summary>
		/// Called when the inline form property changes.
		/// </summary>
		/// <param name="sender">Method call sender.</param>
		/// <param name="e">Method call parameters.</param>
		protected virtual void OnInlineFormPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a DisplayText change affects the name, icon and display text. Other property
			// changes are ignored.
			if (e.PropertyName == "DisplayText")
			{
				UpdateNameAndIcon();
			}
		}

		/// <inheritdoc />
		protected override void OnLoaded()
		{
			base.OnLoaded();
			UpdateNameAndIcon();
		}

		/// <inheritdoc />
		protected override void OnPositionChanged(object sender, StatementPositionChangedEventArgs e)
		{
			base.OnPositionChanged(sender, e);
			// Skipped while editing. Of the change types, only Added, PropertyChanged and
			// TransformationInReferenceChanged reach the form.
			if (IsEditing || e.ChangeType != PositionChangeType.Added && e.ChangeType != PositionChangeType.PropertyChanged && e.ChangeType != PositionChangeType.TransformationInReferenceChanged)
			{
				return;
			}
			LogPositionChanges(e);
			// The statement's positions are pushed into the form inside Update, so the form's
			// parameter events are ignored here.
			Update(delegate
			{
				InlineFormHandler.SynchronizePositions(GetInlineForm(), this, InlineFormSynchronizationDirection.StatementToIlf);
			});
		}

		/// <inheritdoc />
		protected override void OnPropertyChanged(PropertyEventArgs e)
		{
			// Only value changes made outside an edit are handled, so values this statement writes
			// itself do not start a new round of synchronization.
			if (IsEditing || e.ChangeType != PropertyChangeType.ValueChanged)
			{
				return;
			}
			// The changed property is copied into the form first. The cases below then run
			// follow-up work for specific property names.
			Update(delegate
			{
				InlineFormHandler.SynchronizeProperty(e.Property, GetInlineForm());
			});
			switch (e.Property.Name)
			{
			case "InlineFormIdentifier":
				// Setting the identifier converts the current form into the new one, keeping
				// values where the handler can carry them over.
				ConvertTo(InlineFormIdentifier);
				break;
			case "IsGlobal":
				MovePosition((bool)e.Property.Value);
				break;
			case "ToolIndex":
				// The tool and base cases resolve the frame on the robot controller. For example,
				// ToolIndex 3 selects Tools[2], and 0 clears the tool.
				SetToolByIndex((int)e.Property.Value);
				break;
			case "ToolName":
				SetToolByName((string)e.Property.Value);
				break;
			case "BaseIndex":
				SetBaseByIndex((int)e.Property.Value);
				break;
			case "BaseName":
				SetBaseByName((string)e.Property.Value);
				break;
			case "IsExternalTcp":
				base.CurrentExternalTcp = (bool)e.Property.Value;
				break;
			default:
				// The names IsFrameDataProperty accepts push the statement's frame data into the
				// form.
				if (IsFrameDataProperty(e.Property.Name))
				{
					Update(delegate
					{
						InlineFormHandler.SynchronizeFrameData(GetInlineForm(), this, InlineFormSynchronizationDirection.StatementToIlf);
					});
				}
				break;
			}
		}

		/// <inheritdoc />
		protected override void OnRemoving()
		{
			// Unhooks the form and disposes the reference synchronizations, so the removed
			// statement no longer reacts to form events.
			ClearCurrentInlineForm();
		}

		/// <summary>
		/// Example: Lin with Spline gives "S" + "LIN" = "SLIN", and Ptp with Classic gives "PTP".
		/// </summary>
		private static string GetInlineFormName(MotionStatementType motionType, MotionKind kind)
		{
			if (motionType == MotionStatementType.Spl)
			{
				return "SPL";
			}
			return ((kind == MotionKind.Spline) ? "S" : string.Empty) + motionType.ToString().ToUpperInvariant();
		}

		/// <summary>
		/// Form parameter names whose change affects frame data: ToolIndex, BaseIndex and
		/// IsExternalTcp.
		/// </summary>
		private static bool IsFrameDataParameter(string parameterName)
		{
			if (!(parameterName == "ToolIndex") && !(parameterName == "BaseIndex"))
			{
				return parameterName == "IsExternalTcp";
			}
			return true;
		}

		/// <summary>
		/// Statement property names tied to frame data, in both the Cartesian and the Joints forms.
		/// </summary>
		private static bool IsFrameDataProperty(string propertyName)
		{
			if (!(propertyName == "Base") && !(propertyName == "Tool") && !(propertyName == "ExternalTCP") && !(propertyName == "JointsToolIndex") && !(propertyName == "JointsBaseIndex"))
			{
				return propertyName == "JointsIsExternalTcp";
			}
			return true;
		}

		private static void LogPositionChanges(StatementPositionChangedEventArgs e)
		{
			switch (e.ChangeType)
			{
			case PositionChangeType.Added:
				Logger.Trace("PositionAdded PositionFrame=" + e.PositionFrame?.Name);
				break;
			case PositionChangeType.Removed:
				Logger.Trace("PositionRemoved PositionFrame=" + e.PositionFrame?.Name);
				break;
			case PositionChangeType.PropertyChanged:
				Logger.Trace("PositionPropertyChanged PositionFrame=" + e.PositionFrame?.Name + ", Property=" + e.Property?.Name);
				break;
			case PositionChangeType.TransformationInReferenceChanged:
				Logger.Trace("PositionChanged PositionFrame=" + e.PositionFrame?.Name + ", Property=TransformationInReferenceChanged");
				break;
			case PositionChangeType.TransformationInWorldChanged:
				Logger.Trace("PositionChanged PositionFrame=" + e.PositionFrame?.Name + ", Property=TransformationInWorldChanged");
				break;
			case PositionChangeType.Invalidated:
				Logger.Trace("PositionInvalidated PositionFrame=" + e.PositionFrame?.Name);
				break;
			default:
				// An enum value outside the listed cases throws rather than being logged.
				throw new ArgumentOutOfRangeException();
			}
		}

		private void BeginEdit()
		{
			// The counter keeps nested edits correct. The flag alone could not tell when the last
			// nested edit ended.
			Interlocked.Increment(ref editingCounter);
			IsEditing = true;
		}

		private void ClearCurrentInlineForm()
		{
			// Handlers are detached only when a form exists, but the reference list is cleared in
			// every case.
			if (currentInlineForm != null)
			{
				currentInlineForm.PropertyChanged -= OnInlineFormPropertyChanged;
				currentInlineForm.ParameterChanged -= OnInlineFormParameterChanged;
				currentInlineForm.ParameterAdded -= OnInlineFormParameterAdded;
				currentInlineForm.ParameterRemoved -= OnInlineFormParameterRemoved;
			}
			foreach (VariableReferenceSynchronization currentReferenceSynchronization in currentReferenceSynchronizations)
			{
				currentReferenceSynchronization.Dispose();
			}
			currentInlineForm = null;
			currentReferenceSynchronizations.Clear();
		}

		/// <summary>
		/// This is a lazy iterator. Its body runs only when AddRange enumerates it inside Assign or
		/// LoadInlineForm, and it skips position parameters.
		/// </summary>
		private IEnumerable<VariableReferenceSynchronization> CreateVariableReferenceSynchronizations(IInlineForm ilf)
		{
			BelneVel.Krl2.DataModel.IModuleVariables moduleVariables = null;
			foreach (IVariableCommandParameter item in ilf.Parameters.OfType<IVariableCommandParameter>())
			{
				if (!item.IsPositionParameter())
				{
					if (moduleVariables == null)
					{
						moduleVariables = VariablesProvider.GetModuleVariables();
					}
					yield return new VariableReferenceSynchronization(item, this);
				}
			}
		}

		/// <summary>
		/// Example: two nested Updates take the counter 2→1, which keeps IsEditing true, and then
		/// 1→0, which makes it false.
		/// </summary>
		private void EndEdit()
		{
			int openEdits = Interlocked.Decrement(ref editingCounter);
			IsEditing = openEdits > 0;
		}

		/// <summary>
		/// Called while the upgradeable read lock is held, so entering the write lock is an
		/// upgrade. The null test is repeated because another thread may have loaded the form in
		/// between.
		/// </summary>
		private bool EnsureLoadedInlineForm()
		{
			bool result = false;
			try
			{
				inlineFormAccess.EnterWriteLock();
				if (currentInlineForm == null)
				{
					LoadInlineForm();
					// True only when this call did the load, which tells GetInlineForm to refresh
					// the name and icon.
					result = true;
				}
			}
			finally
			{
				inlineFormAccess.ExitWriteLock();
			}
			return result;
		}

		private string GetInlineFormDisplayName()
		{
			// During creation the raw identifier is shown. Otherwise the form's display text is
			// shown, or a bracketed resource message when there is no form.
			if (base.State == StatementState.Creating)
			{
				return InlineFormIdentifier;
			}
			IInlineForm inlineForm = GetInlineForm();
			if (inlineForm != null)
			{
				return inlineForm.DisplayText;
			}
			return "[" + Resources.NoInlineFormSpecified + "]";
		}

		private string GetInlineFormIconName()
		{
			if (base.State != StatementState.Creating)
			{
				// A non-empty IconName parameter on the form takes priority over the icon chosen
				// from the motion type.
				string parameterValue = ((IParameterContainer)GetInlineForm())?.GetParameterValue<string>("IconName", (ICommandParameter p) => string.Empty);
				if (!string.IsNullOrEmpty(parameterValue))
				{
					return parameterValue;
				}
			}
			// PTP and Unknown both get the joint icon.
			return (MotionType) switch
			{
				MotionStatementType.Lin => IconNames.LinStatementIcon, 
				MotionStatementType.Circ => IconNames.CircStatementIcon, 
				MotionStatementType.Spl => IconNames.SplineStatementIcon, 
				_ => IconNames.JointStatementIcon, 
			};
		}

		private ISplineBlockInlineForm GetParentSplineBlock()
		{
			// Returns null unless the parent is a spline block with a block type.
			MotionSplineBlockType? splineBlockType = ParentSplineBlock?.SplineBlockType;
			if (!splineBlockType.HasValue)
			{
				return null;
			}
			return ((ITechnologyStatement)ParentSplineBlock).GetInlineForm() as ISplineBlockInlineForm;
		}

		private bool IsNewPositionNameRequired(string name, bool isGlobal, IKrlStruct pointValue)
		{
			// An empty name always needs a new one.
			if (string.IsNullOrEmpty(name))
			{
				return true;
			}
			// The variable name is the point name with a scope prefix. For example, "P1" becomes
			// "gXP1" when global and "XP1" when in module scope.
			string variableName = (isGlobal ? ("gX" + name) : ("X" + name));
			IVariable variable = ((isGlobal ? VariablesProvider.GetGlobalPointVariables() : VariablesProvider.GetModuleVariables()).GetVariable(variableName));
			// No variable with that name exists in the target scope, so the current name can be
			// kept.
			if (variable == null)
			{
				return false;
			}
			// A variable with the same name but different text for its value is a clash, so a new
			// name is needed. An identical value lets the name be kept.
			return pointValue.ToString() != variable.Value?.ToString();
		}

		private void LoadInlineForm()
		{
			if (base.State == StatementState.Creating)
			{
				throw new InvalidOperationException("Access to inline form is not allowed when layout is loading.");
			}
			if (currentInlineForm != null)
			{
				throw new InvalidOperationException("Inline form already initialized.");
			}
			// Called under the write lock from EnsureLoadedInlineForm. The open edit keeps
			// GetInlineForm calls during synchronization off the lock.
			try
			{
				BeginEdit();
				ClearCurrentInlineForm();
				// An identifier the handler cannot resolve still yields a
				// NotAvailableMotionInlineForm placeholder.
				IInlineForm inlineForm = InlineFormHandler.Create(this.GetRobot(), InlineFormIdentifier, refresh: true) ?? new NotAvailableMotionInlineForm(InlineFormIdentifier);
				RefreshInlineFormParent((IMotionInlineForm)inlineForm);
				// The stored statement values fill the fresh form first. The form's values are
				// then copied back into the statement.
				InlineFormHandler.Synchronize(inlineForm, this, InlineFormSynchronizationDirection.StatementToIlf);
				InlineFormHandler.Synchronize(inlineForm, this, InlineFormSynchronizationDirection.IlfToStatement);
				currentReferenceSynchronizations.AddRange(CreateVariableReferenceSynchronizations(inlineForm));
				// The name and icon are not refreshed here. GetInlineForm does that after it
				// releases the lock.
				currentInlineForm = (IMotionInlineForm)inlineForm;
				currentInlineForm.PropertyChanged += OnInlineFormPropertyChanged;
				currentInlineForm.ParameterChanged += OnInlineFormParameterChanged;
				currentInlineForm.ParameterAdded += OnInlineFormParameterAdded;
				currentInlineForm.ParameterRemoved += OnInlineFormParameterRemoved;
			}
			finally
			{
				EndEdit();
			}
		}

		private void OnInlineFormParameterAdded(object sender, ParameterEventArgs e)
		{
			if (!IsEditing)
			{
				Update(delegate
				{
					// The new parameter is added to the statement, and the statement's positions
					// are refreshed from the form.
					InlineFormHandler.AddParameter(e.Parameter, this, currentInlineForm);
					InlineFormHandler.SynchronizePositions(currentInlineForm, this, InlineFormSynchronizationDirection.IlfToStatement);
				});
			}
		}

		private void OnInlineFormParameterRemoved(object sender, ParameterEventArgs e)
		{
			if (!IsEditing)
			{
				// The statement property is removed first. The positions are then refreshed from
				// the form in a separate Update.
				Update(delegate
				{
					InlineFormHandler.RemoveParameter(e.ParameterFullName, this);
				});
				Update(delegate
				{
					InlineFormHandler.SynchronizePositions(currentInlineForm, this, InlineFormSynchronizationDirection.IlfToStatement);
				});
			}
		}

		private void RefreshInlineFormParent(IMotionInlineForm ilf)
		{
			// Only forms that can belong to a spline block are handled.
			if (!(ilf is ISplineBlockElement splineBlockElement))
			{
				return;
			}
			ISplineBlockInlineForm parentSplineBlock = GetParentSplineBlock();
			if (parentSplineBlock == null)
			{
				// With no parent block, the form leaves any block it is in. Otherwise it is added
				// to the parent block when it is not already there.
				splineBlockElement.SplineBlock?.Remove(splineBlockElement);
			}
			else if (splineBlockElement.SplineBlock != parentSplineBlock)
			{
				parentSplineBlock.Add(splineBlockElement);
			}
		}

		private void ReleaseOldPoint()
		{
			IPositionFrame point = GetPoint();
			if (point != null)
			{
				// Only a point used by this statement alone gets this statement's frame data
				// before it is detached. A shared point keeps its own.
				if (point.Statements != null && point.Statements.Count == 1 && object.ReferenceEquals(point.Statements[0], this))
				{
					point.SetFrameDataInfo(this.ToFrameData());
				}
				this.RemovePoint(releaseExisting: false);
			}
		}

		/// <summary>
		/// Removes one statement property for each parameter name of the given form. It does
		/// nothing when no form is given.
		/// </summary>
		private void RemoveIlfParameters(IInlineForm currentIlf)
		{
			if (currentIlf == null)
			{
				return;
			}
			Update(delegate
			{
				foreach (ICommandParameter parameter in currentIlf.Parameters)
				{
					StatementExtensions.RemoveProperty(this, parameter.Name);
				}
			});
		}

		private void SetBaseByIndex(int index)
		{
			// Index 0 means no base, and index n selects Bases[n-1]. For example, 1 selects the
			// first base.
			CurrentBase = ((index == 0) ? null : this.GetRobotController().Bases[index - 1]);
		}

		private void SetBaseByName(string name)
		{
			// The base name is matched case-insensitively. When no base matches, the current base
			// becomes null.
			CurrentBase = this.GetRobotController().Bases.FirstOrDefault((IRobotFrame t) => name.Equals(t.Name, StringComparison.InvariantCultureIgnoreCase));
		}

		private void SetToolByIndex(int index)
		{
			// Same mapping as for bases: 0 clears the tool and n selects Tools[n-1].
			CurrentTool = ((index == 0) ? null : this.GetRobotController().Tools[index - 1]);
		}

		private void SetToolByName(string name)
		{
			// The tool name is matched case-insensitively. When no tool matches, the current tool
			// becomes null.
			CurrentTool = this.GetRobotController().Tools.FirstOrDefault((IRobotFrame t) => name.Equals(t.Name, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// Touches up the position owned by the specified variable parameter if <see cref="IPositionFrame.IsCustomPoint"/> <c>true</c>.
		/// </summary>
		/// <param name="parameter">The variable command parameter.</param>
		/// <returns>The updated position if it was updated; otherwise <c>null</c>.</returns>
		private IPositionFrame TouchUpPosition(IVariableCommandParameter parameter)
		{
			if (parameter == null)
			{
				throw new ArgumentNullException("parameter");
			}
			// Finds the statement position whose name matches the parameter's position name,
			// ignoring case. Positions that are not custom points are not touched up.
			IPositionFrame positionFrame = base.Positions.FirstOrDefault((IPositionFrame x) => string.Equals(x.Name, parameter.GetPositionName(), StringComparison.InvariantCultureIgnoreCase));
			if (positionFrame == null || !positionFrame.IsCustomPoint())
			{
				return null;
			}
			// The touch-up runs inside an edit so the statement handlers skip it. The form
			// parameter is then updated from the new position.
			Update(delegate
			{
				TouchUp(positionFrame);
			});
			InlineFormHandler.SynchronizePosition(parameter, positionFrame);
			return positionFrame;
		}

		private void UpdateNameAndIcon()
		{
			// Does nothing outside the Created state. In that state the short name comes from the
			// form's Name, or from the identifier when there is no form.
			if (base.State == StatementState.Created)
			{
				// Each of the three setters below writes only when its value differs.
				ShortName = ((base.State != StatementState.Creating) ? (GetInlineForm()?.Name ?? InlineFormIdentifier) : InlineFormIdentifier);
				IconName = GetInlineFormIconName();
				DisplayName = GetInlineFormDisplayName();
			}
		}

		static InlineFormMotionStatement()
		{
			// The logger is named after the InlineFormHandler type, not this class.
			Logger = LoggerFactory.GetLogger<InlineFormHandler>();
		}
	}
}
