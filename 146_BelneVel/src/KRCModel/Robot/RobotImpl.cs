/*
 * Models one robot controller as a service container that lazily creates and registers its
 * sub-services (KRL variables, interpreters, I/O, KCP, movement, RDC) and exposes robot state read
 * from KRL system variables. Each watched variable is fetched once from KRLVariables and cached in
 * usedVariables, so properties and events share one VariableInfo until Dispose releases it. The
 * drive state, override, operating mode and name events subscribe to the variable's Changed event
 * only while at least one handler is attached. Name, runtime and serial number also keep a
 * registry copy through RegHelper. A static Instance hands out a shared robot, and disposing any
 * robot clears it.
 */
using BelneVel.KRCModel;
using BelneVel.KRCModel.Messages;
using BelneVel.KRCModel.Robot.Interpreter;
using BelneVel.KRCModel.Robot.Interpreter.Implementation;
using BelneVel.KRCModel.Robot.IOControl;
using BelneVel.KRCModel.Robot.Kcp;
using BelneVel.KRCModel.Robot.Movement;
using BelneVel.KRCModel.Robot.Rdc;
using BelneVel.KRCModel.Robot.Variables;
using BelneVel.KRLDom;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BelneVel.KRCModel.Robot {
	public class RobotImpl : ModelElementImpl, IRobot {
		public RobotImpl(ModelElementImpl parent)
			: base(parent) {
			// Registers itself as IRobot only when there is no parent or the parent returns no
			// IRobot service.
			if ((parent == null) || (parent.GetService(typeof(IRobot)) == null)) {
				this.AddServiceInternal(typeof(IRobot), this);
			}
		}

		event DriveStateChangedEventHandler IRobot.DriveStateChanged {
			add {
				// The first subscriber hooks DrivesStateInfo.Changed and gets no initial call;
				// later subscribers are called at once with the cached value, read without
				// refresh.
				if (this.driveStateChangedEvent == null) {
					this.driveStateChangedEvent += value;
					this.DrivesStateInfo.Changed += new EventHandler(this.OnDriveStateChanged);
				} else {
					this.driveStateChangedEvent += value;
					value(this, new DriveStateChangedEventArgs(this.DrivesStateInfo.ConvertToBoolean(false)));
				}
			}
			remove {
				this.driveStateChangedEvent -= value;
				// Unhooks from the variable once the last handler is removed.
				if (this.driveStateChangedEvent == null) {
					this.DrivesStateInfo.Changed -= new EventHandler(this.OnDriveStateChanged);
				}
			}
		}

		event OverrideChangedEventHandler IRobot.JogOverrideChanged {
			add {
				if (this.jogOverrideChangedEvent == null) {
					this.jogOverrideChangedEvent += value;
					this.JogOverrideInfo.Changed += new EventHandler(this.OnJogOverrideChanged);
				} else {
					this.jogOverrideChangedEvent += value;
					value(this, new OverrideChangedEventArgs(this.JogOverrideInfo.ConvertToInt32(false)));
				}
			}
			remove {
				this.jogOverrideChangedEvent -= value;
				if (this.jogOverrideChangedEvent == null) {
					this.JogOverrideInfo.Changed -= new EventHandler(this.OnJogOverrideChanged);
				}
			}
		}

		/// <summary>
		/// Plain forwarding; raised by the ManualJogMode setter only.
		/// </summary>
		event EventHandler IRobot.ManualJogModeChanged {
			add {
				this.manualJogModeChanged += value;
			}
			remove {
				this.manualJogModeChanged -= value;
			}
		}

		event ModeOperationChangedEventHandler IRobot.ModeOperationChanged {
			add {
				if (this.modeOperationChangedEvent == null) {
					this.modeOperationChangedEvent += value;
					this.ModeOperationInfo.Changed += new EventHandler(this.OnModeOpChanged);
				} else {
					this.modeOperationChangedEvent += value;
					// Later subscribers get the current mode from the ModeOperation getter, which
					// refreshes $MODE_OP first.
					value(this, new ModeOperationChangedEventArgs(((IRobot)this).ModeOperation));
				}
			}
			remove {
				this.modeOperationChangedEvent -= value;
				if (this.modeOperationChangedEvent == null) {
					this.ModeOperationInfo.Changed -= new EventHandler(this.OnModeOpChanged);
				}
			}
		}

		event OverrideChangedEventHandler IRobot.OverrideChanged {
			add {
				if (this.progOverrideChangedEvent == null) {
					this.progOverrideChangedEvent += value;
					this.ProgOverrideInfo.Changed += new EventHandler(this.OnProgOverrideChanged);
				} else {
					this.progOverrideChangedEvent += value;
					value(this, new OverrideChangedEventArgs(this.ProgOverrideInfo.ConvertToInt32(false)));
				}
			}
			remove {
				this.progOverrideChangedEvent -= value;
				if (this.progOverrideChangedEvent == null) {
					this.ProgOverrideInfo.Changed -= new EventHandler(this.OnProgOverrideChanged);
				}
			}
		}

		event EventHandler IRobot.RobotColorChanged {
			add {
				this.robotColorChanged += value;
			}
			remove {
				this.robotColorChanged -= value;
			}
		}

		event RobotNameChangedEventHandler IRobot.RobotNameChanged {
			add {
				// Unlike the other events, the first subscriber is called at once with an empty
				// old name and the refreshed $ROBNAME[] before Changed is hooked; later
				// subscribers get the registry Name as both old and new.
				if (this.robotNameChangedEvent == null) {
					this.robotNameChangedEvent += value;
					value(this, new RobotNameChangedEventArgs(string.Empty, this.RobNameInfo.ConvertToString(true)));
					this.RobNameInfo.Changed += new EventHandler(this.OnRobNameChanged);
				} else {
					this.robotNameChangedEvent += value;
					value(this, new RobotNameChangedEventArgs(((IRobot)this).Name, ((IRobot)this).Name));
				}
			}
			remove {
				this.robotNameChangedEvent -= value;
				if (this.robotNameChangedEvent == null) {
					this.RobNameInfo.Changed -= new EventHandler(this.OnRobNameChanged);
				}
			}
		}

		/// <summary>
		/// Raises only when the variable differs from OldName, then records it, so a repeated
		/// Changed with the same name raises nothing. Example: OldName "R1", variable now "R2"
		/// gives an event (R1, R2) and OldName becomes "R2".
		/// </summary>
		void OnRobNameChanged(object sender, EventArgs e) {
			string strName = this.RobNameInfo.ConvertToString(false);
			if ((this.OldName != strName) && (this.robotNameChangedEvent != null)) {
				this.robotNameChangedEvent(this, new RobotNameChangedEventArgs(this.OldName, strName));
			}
			this.OldName = strName;
		}

		/// <summary>
		/// Provides the global access to the instance of the <see cref="BelneVel.KRCModel.Robot.IRobot"/> robot.
		/// </summary>
		public static IRobot Instance {
			// Creates the shared robot on first use with no parent. Dispose sets _instance to
			// null, so the next read builds a new robot; the disposed check returns null if the
			// cached robot reports itself disposed.
			get {
				if (_instance == null) {
					_instance = new RobotImpl(null);
				} else {
					if (((RobotImpl)_instance).disposed) {
						return null;
					}
				}
				return _instance;
			}
		}

		public Color Color {
			get {
				return this.color;
			}
			set {
				// Raises RobotColorChanged only on a real change; the color lives in memory only.
				if (this.color != value) {
					this.color = value;
					if (this.robotColorChanged != null) {
						this.robotColorChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		public bool DrivesReady {
			get {
				if (this.disposed) {
					return false;
				}
				// Refreshes $PERI_RDY before converting; false once disposed.
				return this.DrivesStateInfo.ConvertToBoolean(true);
			}
		}

		VariableInfo DrivesStateInfo {
			get {
				if (this.disposed) {
					return null;
				}
				// Caches the variable on first access so reads and event subscriptions share one
				// VariableInfo, which Dispose releases; the other Info properties follow the same
				// pattern.
				if (this.usedVariables.ContainsKey("$PERI_RDY") == false) {
					this.usedVariables["$PERI_RDY"] = ((IRobot)this).KRLVariables["$PERI_RDY"];
				}
				return this.usedVariables["$PERI_RDY"];
			}
		}

		public IInterpreters Interpreters {
			get {
				IInterpreters interpreters = this.GetService(typeof(IInterpreters)) as IInterpreters;
				// Creates and registers the service only while not disposed; after dispose
				// GetService returns null and so does this property. IOControl, Kcp, KRLVariables
				// and Movement work the same way.
				if ((interpreters == null) && (this.disposed == false)) {
					interpreters = new InterpretersImpl(this, ((IRobot)this).KRLVariables);
					this.AddServiceInternal(typeof(IInterpreters), interpreters);
				}
				return interpreters;
			}
		}

		public IIOControl IOControl {
			get {
				IIOControl ioControl = this.GetService(typeof(IIOControl)) as IIOControl;
				if ((ioControl == null) && (this.disposed == false)) {
					ioControl = new IOControlImpl(this, ((IRobot)this).KRLVariables);
					this.AddServiceInternal(typeof(IIOControl), ioControl);
				}
				return ioControl;
			}
		}

		public bool IsPrecisionRobot {
			get {
				if (this.disposed) {
					return false;
				}
				// Any $ABS_ACCUR value other than #NONE, compared ignoring case, counts as a
				// precision robot, including values ParseAbsAccur reports as Unknown.
				return !((IRobot)this).KRLVariables["$ABS_ACCUR"].RawValue.ToString().Equals("#NONE", StringComparison.OrdinalIgnoreCase);
			}
		}

		public PrecisionRobotModes PrecisionRobotMode {
			get {
				if (this.disposed) {
					return PrecisionRobotModes.None;
				}
				return ParseAbsAccur(((IRobot)this).KRLVariables["$ABS_ACCUR"].RawValue.ToString());
			}
		}

		/// <summary>
		/// Case-insensitive; any literal other than #NONE, #ACTIVE or #INACTIVE gives Unknown.
		/// </summary>
		static PrecisionRobotModes ParseAbsAccur(string absAccur) {
			switch (absAccur.ToUpperInvariant()) {
				case "#NONE":
					return PrecisionRobotModes.None;
				case "#ACTIVE":
					return PrecisionRobotModes.Active;
				case "#INACTIVE":
					return PrecisionRobotModes.Inactive;
			}
			return PrecisionRobotModes.Unknown;
		}

		public int JogOverride {
			get {
				if (this.disposed) {
					return 0;
				}
				return this.JogOverrideInfo.ConvertToInt32(true);
			}
		}

		VariableInfo JogOverrideInfo {
			get {
				if (this.disposed) {
					return null;
				}
				if (this.usedVariables.ContainsKey("$OV_JOG") == false) {
					this.usedVariables["$OV_JOG"] = ((IRobot)this).KRLVariables["$OV_JOG"];
				}
				return this.usedVariables["$OV_JOG"];
			}
		}

		public IKcp Kcp {
			get {
				IKcp kcp = this.GetService(typeof(IKcp)) as IKcp;
				if ((kcp == null) && (this.disposed == false)) {
					kcp = new KcpImpl(this, ((IRobot)this).KRLVariables);
					this.AddServiceInternal(typeof(IKcp), kcp);
				}
				return kcp;
			}
		}

		/// <summary>
		/// ConvertToString refreshes the value and trims surrounding spaces and quotes.
		/// </summary>
		public string KernelSystemInfo { get { return ((IRobot)this).KRLVariables["$RCV_INFO[]"].ConvertToString(true); } }

		public IKRLVariables KRLVariables {
			get {
				IKRLVariables krlVariables = this.GetService(typeof(IKRLVariables)) as IKRLVariables;
				if ((krlVariables == null) && (this.disposed == false)) {
					// KRLVariablesImpl is the source every other sub-service and cached variable
					// is built from.
					krlVariables = new KRLVariablesImpl(this);
					this.AddServiceInternal(typeof(IKRLVariables), krlVariables);
				}
				return krlVariables;
			}
		}

		public ManualJogModes ManualJogMode {
			get {
				return this.manualJogMode;
			}
			set {
				if (this.manualJogMode != value) {
					this.manualJogMode = value;
					this.RaiseManualJogModeChanged();
				}
			}
		}

		public OperationModes ModeOperation {
			get {
				// Refreshes before parsing so the getter reflects the controller, while
				// OnModeOpChanged parses the cached raw value. The setter writes the enum literal,
				// for example OperationModes.T2 becomes "#T2".
				this.ModeOperationInfo.Refresh();
				return ParseModeOp(this.ModeOperationInfo.RawValue.ToString());
			}
			set {
				this.ModeOperationInfo.RawValue = ParseModeOp(value);
			}
		}

		VariableInfo ModeOperationInfo {
			get {
				if (this.disposed) {
					return null;
				}
				if (this.usedVariables.ContainsKey("$MODE_OP") == false) {
					this.usedVariables["$MODE_OP"] = ((IRobot)this).KRLVariables["$MODE_OP"];
				}
				return this.usedVariables["$MODE_OP"];
			}
		}

		VariableInfo RobNameInfo {
			get {
				if (this.disposed) {
					return null;
				}
				if (this.usedVariables.ContainsKey("$ROBNAME[]") == false) {
					this.usedVariables["$ROBNAME[]"] = ((IRobot)this).KRLVariables["$ROBNAME[]"];
					VariableInfo robNameInfo = this.usedVariables["$ROBNAME[]"];
					// When the robot name variable is empty on first access, it is seeded from the
					// registry Name as a quoted KRL string, so a Name of R1 is written as "R1"
					// with the quotes included.
					if ((robNameInfo.RawValue == null) || (String.IsNullOrEmpty(robNameInfo.ConvertToString(true)))) {
						robNameInfo.RawValue = "\"" + this.Name + "\"";
					}
				}
				return this.usedVariables["$ROBNAME[]"];
			}
		}

		public IMovement Movement {
			get {
				IMovement movement = this.GetService(typeof(IMovement)) as IMovement;
				if ((movement == null) && (this.disposed == false)) {
					movement = new MovementImpl(this);
					this.AddServiceInternal(typeof(IMovement), movement);
				}
				return movement;
			}
		}

		string OldName {
			get {
				// Falls back to the registry Name while no name has been recorded, so the first
				// comparison in OnRobNameChanged is against the stored name.
				if (String.IsNullOrEmpty(this.oldName)) {
					this.oldName = this.Name;
				}
				return this.oldName;
			}
			set {
				this.oldName = value;
			}
		}

		public string Name {
			get {
				// Reads RobotData first; if the value is missing, a value in the Version key is
				// moved over and deleted there, otherwise "RName" is used, and the result is
				// written to RobotData so later reads find it. Registry errors are traced and the
				// current name returned.
				string name = "RName";
				try {
					object oname = RegHelper.GetRobotData("RobotName");
					if (oname != null) {
						name = oname.ToString();
					} else {
						oname = RegHelper.GetVersionData("RobotName");
						if (oname != null) {
							name = oname.ToString();
							RegHelper.DeleteVersionData("RobotName");
						}
						RegHelper.SetRobotData("RobotName", name);
					}
				} catch (Exception ex) {
					Trace.TraceError("robNameNode.GetValue(\"RobotName\"): {0}", ex.ToString());
				}
				return name;
			}
			set {
				// Records the current name first so the trace and the event report the previous
				// value; the event is raised even when the registry or variable write failed.
				this.OldName = this.Name;
				if (this.OldName != value) {
					try {
						RegHelper.SetRobotData("RobotName", value);
						// Keeps the controller variable in step with the registry, wrapped in KRL
						// string quotes.
						this.RobNameInfo.RawValue = "\"" + value + "\"";
						Trace.TraceInformation("Robotname changed from '{0}' to '{1}'.", this.OldName, value);
					} catch (Exception ex) {
						Trace.TraceError("robNameNode.SetValue(\"RobotName\"): {0}", ex.ToString());
					}
					if (this.robotNameChangedEvent != null) {
						this.robotNameChangedEvent(this, new RobotNameChangedEventArgs(this.OldName, value));
					}
				}
			}
		}

		/// <summary>
		/// Gets the actual program override from the robot.
		/// </summary>
		public int Override {
			get {
				if (this.disposed) {
					return 0;
				}
				return this.ProgOverrideInfo.ConvertToInt32(true);
			}
		}

		VariableInfo ProgOverrideInfo {
			get {
				if (this.disposed) {
					return null;
				}
				if (this.usedVariables.ContainsKey("$OV_PRO") == false) {
					this.usedVariables["$OV_PRO"] = ((IRobot)this).KRLVariables["$OV_PRO"];
				}
				return this.usedVariables["$OV_PRO"];
			}
		}

		public int Runtime {
			get {
				// Stays -1 when reading $ROBRUNTIME fails.
				int runtime = -1;
				try {
					runtime = ((IRobot)this).KRLVariables["$ROBRUNTIME"].ConvertToInt32(true);
				} catch (Exception ex) {
					Trace.TraceError("Runtime Get: {0}", ex.ToString());
				}
				return runtime;
			}
			set {
				// Writes through the $SERVOPARA structure: the type, axis and index fields are set
				// before VALUE_I carries the value; failures are only traced.
				try {
					((IRobot)this).KRLVariables["$SERVOPARA.VAL_TYPE[]"].RawValue = "\"PI\"";
					((IRobot)this).KRLVariables["$SERVOPARA.R_AXIS"].RawValue = 1;
					((IRobot)this).KRLVariables["$SERVOPARA.VAL_INDEX"].RawValue = 496;
					((IRobot)this).KRLVariables["$SERVOPARA.VALUE_I"].RawValue = value;
				} catch (Exception ex) {
					Trace.TraceError("Runtime Set: {0}", ex.ToString());
				}
			}
		}

		public int RuntimeBackUp {
			get {
				// -1 when no registry copy exists or the read fails.
				int runtime = -1;
				try {
					object oRuntime = RegHelper.GetRobotData("RobotRuntime");
					if (oRuntime != null) {
						runtime = (int)oRuntime;
					}
				} catch (Exception ex) {
					Trace.TraceError("RuntimeBackUp Get: {0}", ex.ToString());
				}
				return runtime;
			}
			set {
				try {
					RegHelper.SetRobotData("RobotRuntime", value);
				} catch (Exception ex) {
					Trace.TraceError("RuntimeBackUp Set: {0}", ex.ToString());
				}
			}
		}

		public string SerialNumber {
			get {
				return ((IRobot)this).KRLVariables["$KR_SERIALNO"].RawValue.ToString();
			}
			// Writes the controller variable first, then the registry copy through the interface.
			set {
				((IRobot)this).KRLVariables["$KR_SERIALNO"].RawValue = value;
				((IRobot)this).SerialNumberBackUp = value;
			}
		}

		public string SerialNumberBackUp {
			get {
				// Empty string when no registry copy exists or the read fails.
				string serialNumber = string.Empty;
				try {
					object oSerialNumber = RegHelper.GetRobotData("SerialNumber");
					if (oSerialNumber != null) {
						serialNumber = oSerialNumber.ToString();
					}
				} catch (Exception ex) {
					Trace.TraceError("SerialNumberBackUp.GetValue(\"SerialNumber\"): {0}", ex.ToString());
				}
				return serialNumber;
			}
			set {
				try {
					RegHelper.SetRobotData("SerialNumber", value);
				} catch (Exception ex) {
					Trace.TraceError("SerialNumberBackUp.SetValue(\"SerialNumber\"): {0}", ex.ToString());
				}
			}
		}

		public string TransformationName {
			get {
				string name = ((IRobot)this).KRLVariables["$ROBTRAFO[]"].ConvertToString(true);
				return name;
			}
			// The setter wraps the value in KRL string quotes; the getter strips them again
			// through ConvertToString.
			set {
				((IRobot)this).KRLVariables["$ROBTRAFO[]"].RawValue = "\"" + value + "\"";
			}
		}

		public string TransformationNameMADA {
			get {
				// Reads $TRAFONAME[] with refresh, through the public property rather than the
				// interface.
				return this.KRLVariables["$TRAFONAME[]"].ConvertToString(true);
			}
		}

		public IRdc Rdc {
			get {
				// The RdcImpl is created on first request by the GetService override below.
				return this.GetService(typeof(IRdc)) as IRdc;
			}
		}

		public bool IsFullyAdjusted {
			get {
				// $AXIS_JUS is read as a structure whose fields are cast to bool; the result is
				// true only when all are true, an empty structure also gives true, and a non-bool
				// field value throws InvalidCastException.
				return ((StructValue)((IRobot)this).KRLVariables["$AXIS_JUS"].ADSValue).Fields.All(field => (bool)(field.Value.Value));
			}
		}

		/// <summary>
		/// Gets the robot name changed event.
		/// </summary>
		public RobotNameChangedEventHandler RobotNameChangedEvent {
			get {
				return this.robotNameChangedEvent;
			}
		}

		/// <summary>
		/// Returns null after dispose. When the base finds nothing, an RdcImpl is created and
		/// registered for IRdc, and this robot is registered for IRobot even if the constructor
		/// skipped that step.
		/// </summary>
		public override object GetService(Type serviceType) {
			if (this.disposed) {
				return null;
			}
			object service = base.GetService(serviceType);
			if (service == null) {
				switch (serviceType.FullName) {
					case "BelneVel.KRCModel.Robot.Rdc.IRdc":
						service = new RdcImpl(this);
						this.AddServiceInternal(serviceType, service);
						break;
					case "BelneVel.KRCModel.Robot.IRobot":
						service = this;
						this.AddServiceInternal(serviceType, service);
						break;
				}
			}
			return service;
		}

		/// <summary>
		/// The On*Changed handlers read the cached value without refresh and do nothing when no
		/// subscriber is attached.
		/// </summary>
		internal void OnDriveStateChanged(object sender, EventArgs args) {
			if (this.driveStateChangedEvent != null) {
				this.driveStateChangedEvent(this, new DriveStateChangedEventArgs(this.DrivesStateInfo.ConvertToBoolean(false)));
			}
		}

		internal void OnJogOverrideChanged(object sender, EventArgs args) {
			if (this.jogOverrideChangedEvent != null) {
				this.jogOverrideChangedEvent(this, new OverrideChangedEventArgs(this.JogOverrideInfo.ConvertToInt32(false)));
			}
		}

		internal void OnModeOpChanged(object sender, EventArgs args) {
			if (this.modeOperationChangedEvent != null) {
				this.modeOperationChangedEvent(this, new ModeOperationChangedEventArgs(ParseModeOp(this.ModeOperationInfo.RawValue.ToString())));
			}
		}

		internal void OnProgOverrideChanged(object sender, EventArgs args) {
			if (this.progOverrideChangedEvent != null) {
				this.progOverrideChangedEvent(this, new OverrideChangedEventArgs(this.ProgOverrideInfo.ConvertToInt32(false)));
			}
		}

		protected override void Dispose(bool disposing) {
			if (this.disposed) {
				return;
			}
			// Clears the shared Instance, then disposes every cached variable and drops the cache
			// before the base disposes.
			_instance = null;
			if (disposing) { // Dispose managed resources.
				foreach (VariableInfo variableInfo in this.usedVariables.Values) {
					if (variableInfo != null) {
						variableInfo.Dispose();
					}
				}
				this.usedVariables = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Case-insensitive; #EX maps to Ext and any other literal to Unknown.
		/// </summary>
		static OperationModes ParseModeOp(string strModeOp) {
			switch (strModeOp.ToUpperInvariant()) {
				case "#T1": return OperationModes.T1;
				case "#T2": return OperationModes.T2;
				case "#AUT": return OperationModes.Aut;
				case "#EX": return OperationModes.Ext;
			}
			return OperationModes.Unknown;
		}

		static string ParseModeOp(OperationModes mop) {
			switch (mop) {
				case OperationModes.T1:
					return "#T1";
				case OperationModes.T2:
					return "#T2";
				case OperationModes.Aut:
					return "#AUT";
				case OperationModes.Ext:
					return "#EX";
			}
			// Unknown and unmapped values become "#INV", which ParseModeOp reads back as Unknown.
			return "#INV";
		}

		void RaiseManualJogModeChanged() {
			if (this.manualJogModeChanged != null) {
				this.manualJogModeChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Shared by all RobotImpl objects.
		/// </summary>
		static IRobot _instance;
		Color color;
		DriveStateChangedEventHandler driveStateChangedEvent;
		OverrideChangedEventHandler jogOverrideChangedEvent;
		ManualJogModes manualJogMode;
		event EventHandler manualJogModeChanged;
		ModeOperationChangedEventHandler modeOperationChangedEvent;
		OverrideChangedEventHandler progOverrideChangedEvent;
		event EventHandler robotColorChanged;
		RobotNameChangedEventHandler robotNameChangedEvent;
		private string oldName;
		/// <summary>
		/// Keyed by KRL variable name; filled lazily by the Info properties and released on
		/// dispose.
		/// </summary>
		Dictionary<string, VariableInfo> usedVariables = new Dictionary<string, VariableInfo>();
	} // RobotImpl
} // BelneVel.KRCModel.Robot
