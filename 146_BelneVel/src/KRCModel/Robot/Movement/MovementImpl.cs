/*
 * Tracks one robot motion command at a time and reports its progress as state changes. Each Lin,
 * LinRel, Ptp or PtpRel call first ends any tracked movement as cancelled, sends the command
 * through KrcMotionCommands, stores the absolute target and the caller argument, then subscribes
 * to changes of $PRO_START. A true notification sets Active. A false notification while subscribed
 * ends the movement, and the actual position is compared with the target to choose Finished or
 * Cancelled. A cancel while $PRO_START reads true runs a "Cancel" sync action through a lazily
 * created COM service. Every State change raises StateChanged.
 */
namespace BelneVel.KRCModel.Robot.Movement
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using BelneVel.KRCModel.CrossKrc;
	using BelneVel.KRCModel.Robot.Variables;
	using BelneVel.KRLDom.Parser;
	using FW = PrimaryInterOp.Cross3Krc;

	/// <summary>
	/// This class provides an implementation of the <see cref="IMovement"/> interface.
	/// </summary>
	public class MovementImpl : ModelElementImpl, IMovement
	{
		/// <summary>
		/// Its change notifications drive State, and it is also read directly to decide whether a
		/// cancel must run the sync action.
		/// </summary>
		private const string ProStartVariableName = "$PRO_START";

		/// <summary>
		/// A coordinate misses the target when the absolute difference is at or above this value:
		/// with target X 100.0, an actual 100.005 passes and 100.02 fails.
		/// </summary>
		private const double RoundingTolerance = 0.01;

		/// <summary>
		/// True only while a $PRO_START subscription is registered; it prevents a second
		/// registration and makes late false notifications do nothing.
		/// </summary>
		private bool proStartSetInfoIsActive;
		private MovementState state;
		private FW.ICKSyncMisc syncMisc;
		/// <summary>
		/// When true, the S and T fields are left out of the tolerance check; only the string
		/// overloads set it, and every EndMovement resets it.
		/// </summary>
		private bool skipSTCheck;

		public MovementImpl(ModelElementImpl parent)
			: base(parent)
		{
		}

		public event MovementStateChangedEventHandler StateChanged;

		public MovementState State
		{
			get
			{
				return state;
			}
			// Only a real change raises the event, so setting Cancelled twice notifies once; the
			// event carries CommandCaller as it is at that moment.
			private set
			{
				if (value != state)
				{
					state = value;
					FireStateChanged(state, CommandCaller);
				}
			}
		}

		/// <summary>
		/// Holds the argument the command was issued with (for relative moves, the offset), passed
		/// on in state events.
		/// </summary>
		private object CommandCaller
		{
			get;
			set;
		}

		/// <summary>
		/// Absolute target of the tracked command, or null when none is tracked.
		/// </summary>
		private Position CurrentPosition
		{
			get;
			set;
		}

		/// <summary>
		/// Built on first use; the factory's COM reference is released at once, while the service
		/// itself is kept until Dispose.
		/// </summary>
		private FW.ICKSyncMisc SyncMisc
		{
			get
			{
				if (syncMisc == null)
				{
					var serviceFactory = new FW.KrcServiceFactory();
					try
					{
						syncMisc = (FW.ICKSyncMisc)serviceFactory.GetService("WBC_KrcLib.SyncMisc", "MovementImpl");
					}
					finally
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(serviceFactory);
					}
				}
				return syncMisc;
			}
		}

		public void Cancel()
		{
			EndMovement(cancel: true);
		}

		public void Lin(E6Axis position)
		{
			// Ending the previous movement first means only one target and one caller are ever
			// held.
			EndMovement(cancel: true);
			KrcMotionCommands.Lin(position.ToString());
			BeginMovement(position);
		}

		public void Lin(Frame position)
		{
			EndMovement(cancel: true);
			KrcMotionCommands.Lin(position.ToString());
			BeginMovement(position);
		}

		public void Lin(string position)
		{
			Lin(position, false);
		}

		public void Lin(string position, bool skipCheckForStatusTurn)
		{
			EndMovement(cancel: true);
			KrcMotionCommands.Lin(position);
            // Set after EndMovement has reset it, so the flag applies only to this command.
            skipSTCheck = skipCheckForStatusTurn;
			BeginMovement(position);
		}

		public void LinRel(E6Axis position)
		{
			EndMovement(cancel: true);
			// The target is computed from the actual position read before the command is sent;
			// actual X 100 plus offset X 5 gives target X 105.
			var target = AbsoluteTarget(new Position(position));
			KrcMotionCommands.LinRel(position.ToString());
			// Events report the offset object, not the computed absolute target.
			BeginMovement(target, position);
		}

		public void LinRel(Frame position)
		{
			EndMovement(cancel: true);
			var target = AbsoluteTarget(new Position(position));
			KrcMotionCommands.LinRel(position.ToString());
			BeginMovement(target, position);
		}

		public void LinRel(string position)
		{
			LinRel(position, false);
		}

		public void LinRel(string position, bool skipCheckForStatusTurn)
		{
			EndMovement(cancel: true);
			var target = AbsoluteTarget(new Position(position));
			KrcMotionCommands.LinRel(position);
			skipSTCheck = skipCheckForStatusTurn;
			BeginMovement(target, position);
		}

		public void Ptp(E6Axis position)
		{
			EndMovement(cancel: true);
			KrcMotionCommands.Ptp(position.ToString());
			BeginMovement(position);
		}

		public void Ptp(Frame position)
		{
			EndMovement(cancel: true);
			KrcMotionCommands.Ptp(position.ToString());
			BeginMovement(position);
		}

		public void Ptp(string position)
		{
			Ptp(position, false);
		}

		public void Ptp(string position, bool skipCheckForStatusTurn)
		{
			EndMovement(cancel: true);
			KrcMotionCommands.Ptp(position);
			skipSTCheck = skipCheckForStatusTurn;
			BeginMovement(position);
		}
		
		public void PtpRel(E6Axis position)
		{
			EndMovement(cancel: true);
			var target = AbsoluteTarget(new Position(position));
			KrcMotionCommands.PtpRel(position.ToString());
			BeginMovement(target, position);
		}
		
		public void PtpRel(Frame position)
		{
			EndMovement(cancel: true);
			var target = AbsoluteTarget(new Position(position));
			KrcMotionCommands.PtpRel(position.ToString());
			BeginMovement(target, position);
		}
		
		public void PtpRel(string position)
		{
			PtpRel(position, false);
		}
		
		public void PtpRel(string position, bool skipCheckForStatusTurn)
		{
			EndMovement(cancel: true);
			var target = AbsoluteTarget(new Position(position));
			KrcMotionCommands.PtpRel(position);
			skipSTCheck = skipCheckForStatusTurn;
			BeginMovement(target, position);
		}

		/// <summary>
		/// Ends the subscription first, then logs and drops each remaining handler, and finally
		/// releases the COM service.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// cancel $pro_start set info
			EndProStartSetInfo();

			// detach handlers
			if (StateChanged != null)
			{
			    foreach (MovementStateChangedEventHandler handler in StateChanged.GetInvocationList())
			    {
			        System.Diagnostics.Trace.TraceWarning("MovementImpl.Dispose(): Remaining attached state changed event handler: {0}", handler.Target ?? "null");   
			    }
                
			    StateChanged = null;
			}

			// release sync actions interface
			if (syncMisc != null) 
			{
				System.Runtime.InteropServices.Marshal.ReleaseComObject(syncMisc);
				syncMisc = null;
			}

			base.Dispose(disposing);
		}

		private void BeginMovement(Frame position)
		{
			CurrentPosition = new Position(position);
			CommandCaller = position;
			BeginMovement();
		}

		private void BeginMovement(E6Axis position)
		{
			CurrentPosition = new Position(position);
			CommandCaller = position;
			BeginMovement();
		}

		private void BeginMovement(string position)
		{
			CurrentPosition = new Position(position);
			CommandCaller = position;
			BeginMovement();
		}

		private void BeginMovement(Position target, object commandCaller)
		{
			CurrentPosition = target;
			CommandCaller = commandCaller;
			BeginMovement();
		}

		/// <summary>
		/// Only the subscription starts here; State stays unchanged until a notification arrives.
		/// </summary>
		private void BeginMovement()
		{
			StartProStartSetInfo();
		}

		private Position AbsoluteTarget(Position offset)
		{
			// An offset of unknown type is returned as is, so the target then holds the offset
			// values.
			if (offset.PositionType == PositionType.Unknown)
			{
				return offset;
			}

			// Adds each offset coordinate that the actual position also has; coordinates missing
			// from the actual position are dropped.
			var target = new Position(KRCVariableProxy.Instance.ShowVar(offset.PositionType == PositionType.AxisCoords ? "$AXIS_ACT" : "$POS_ACT"));
			foreach (var pair in offset.Coordinates)
			{
				if (target.Coordinates.ContainsKey(pair.Key))
				{
					target.Coordinates[pair.Key] += pair.Value;
				}
			}
			return target;
		}

		private bool ConvertToBoolean(string value)
		{
			// Null or empty reads as false; any other text except true or false, in any case,
			// makes Convert.ToBoolean throw FormatException.
			return !string.IsNullOrEmpty(value) && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}
		
		private void EndMovement(bool cancel)
		{
			try
			{
				// Ending the subscription first also makes OnProStartChanged ignore any false
				// notification that arrives later.
				EndProStartSetInfo();
				if (cancel)
				{
					// Runs the sync action only when $PRO_START reads true; otherwise a cancel
					// leaves State unchanged.
					if (ConvertToBoolean(KRCVariableProxy.Instance.ShowVar(ProStartVariableName)))
					{
						try
						{
	                        SyncMisc.Execute("Cancel");
						}
						catch(System.Runtime.InteropServices.COMException ex)
						{
							// The COM error is converted through the same service, and the finally
							// block still sets Cancelled before the exception leaves.
							throw ComError.Handling((FW.IKSyncError)SyncMisc, ex);
						}
						finally
						{
							// state shall be set to "Cancelled"
							// regardless of whether the C-Sync-Action was successfully executed
							State = MovementState.Cancelled;
						}
					}
				}
				else
				{
					// A normal end is Finished only when the actual position matches the target; a
					// null target gives Cancelled.
					State = IsWithinTolerance(CurrentPosition, RoundingTolerance) ? MovementState.Finished : MovementState.Cancelled;
				}
			}
			finally
			{
                // Cleared even when an exception is thrown, so the next command starts with no
                // stale target, caller or flag.
                skipSTCheck = false;
                CurrentPosition = null;
				CommandCaller = null;
			}
		}

		private void EndProStartSetInfo()
		{
			if (proStartSetInfoIsActive)
			{
				try
				{
					// Failures are only traced, and the flag is cleared anyway so a new
					// subscription can be started.
					KRCVariableProxy.Instance.CancelSetInfo(ProStartVariableName, OnProStartChanged);
				}
				catch(Exception ex)
				{
					System.Diagnostics.Trace.TraceError("MovementImpl.EndProStartSetInfo(): {0}", ex);
				}
				finally
				{
					proStartSetInfoIsActive = false;
				}
			}
		}

		private void FireStateChanged(MovementState state, object commandCaller)
		{
			if (StateChanged != null)
			{
			    // Each handler is called separately so one that throws does not stop the others,
			    // and each gets its own args object.
			    foreach (MovementStateChangedEventHandler handler in StateChanged.GetInvocationList())
			    {
			        try
			        {
			            handler(this, new MovementStateChangedEventArgs(state, commandCaller));
			        }
			        catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError(
                        "MovementImpl.FireStateChanged(): Invocation of a state changed event handler failed!\n{0}", ex);   
                    }
			    }
			}
		}

		private bool IsWithinTolerance(Position currentPosition, double tolerance)
		{
			if (currentPosition != null)
			{
				// determine variable name for position
				string positionVarName = null;
				// Any other type leaves the name null, and the method returns false.
				switch(currentPosition.PositionType)
				{
					case PositionType.AxisCoords:
						positionVarName = "$AXIS_ACT";
						break;

					case PositionType.CartesianCoords:
						positionVarName = "$POS_ACT";
						break;
				}

				// check if any tolerance violoation occurred
				if (positionVarName != null)
				{
					// read and parse the current position variable
					var value = ADSParser.Parse(KRCVariableProxy.Instance.ShowVar(positionVarName));
					if (value != null && value.IsStruct)
					{
						var fields = ((KRLDom.StructValue)value).Fields;
						// An unparsable value or a struct with no fields also yields false.
						if (fields != null && fields.Length > 0)
						{
							// iterate over all struct fields
							foreach(var field in fields)
							{
								// With skipSTCheck, S and T never count as violations.
								if ((skipSTCheck) && ((field.Name == "S") || (field.Name == "T")))
								{
									continue;
								}

								// check if rounding tolerance for this field was violated
								if (currentPosition.Coordinates.ContainsKey(field.Name))
								{
									var currentValue = Convert.ToDouble(field.Value.Value, CultureInfo.InvariantCulture);
									if (Math.Abs(currentValue - currentPosition.Coordinates[field.Name]) >= tolerance)
									{
										return false; // violation -> prog moved on -> robot is in blending radius
									}
								}
							}

							return true; // no violation -> no movements -> robot stopped
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// True sets Active. False ends the movement normally only while subscribed.
		/// </summary>
		private void OnProStartChanged(object sender, SetInfoAnswerArgs e)
		{
			var running = ConvertToBoolean(e.Value);
			if (running)
			{
				State = MovementState.Active;
			}
			else if (proStartSetInfoIsActive)
			{
				EndMovement(false);
			}
		}

		private void StartProStartSetInfo()
		{
			// Does nothing if already subscribed; if registration fails the flag stays false and
			// no notifications drive State.
			if (proStartSetInfoIsActive != true)
			{
				try
				{
					KRCVariableProxy.Instance.StartSetInfo(ProStartVariableName, OnProStartChanged, this);
					proStartSetInfoIsActive = true;
				}
				catch(Exception ex)
				{
					System.Diagnostics.Trace.TraceError("MovementImpl.StartProStartSetInfo(): {0}", ex);
				}
			}
		}

		private enum PositionType
		{
			Unknown,

			CartesianCoords,

			AxisCoords
		}

		/// <summary>
		/// A map from coordinate name to value plus a type, built from a Frame, an E6Axis or a
		/// parsed struct string.
		/// </summary>
		private class Position
		{
			private readonly IDictionary<string, double> coordinates;

			public Position(Frame position)
			{
				if (position == null)
				{
					throw new ArgumentNullException("position");
				}
				
				PositionType = PositionType.CartesianCoords;
				
				// init standard frame coordinates
				coordinates = new Dictionary<string, double>
				{
					{ "X", position.X },
					{ "Y", position.Y },
					{ "Z", position.Z },
					{ "A", position.A },
					{ "B", position.B },
					{ "C", position.C },
				};

				// additional coordinates for status/turn pos components
				if(position is Pos) {
					// A Pos also contributes S and T, and an E6Pos contributes E1 to E6.
					var p = (Pos)position; // pos refers to $POS_ACT S/T
					coordinates.Add("S", p.Status);
					coordinates.Add("T", p.Turn);
				}
				
				// additional coordinates for external axis components
				if(position is E6Pos) {
					var p = (E6Pos)position; // pos refers to $POS_ACT E1..E6
					coordinates.Add("E1", p.E1);
					coordinates.Add("E2", p.E2);
					coordinates.Add("E3", p.E3);
					coordinates.Add("E4", p.E4);
					coordinates.Add("E5", p.E5);
					coordinates.Add("E6", p.E6);
				}
			}
			
			public Position(E6Axis position)
			{
				if (position == null)
				{
					throw new ArgumentNullException("position");
				}
				
				// Axis positions always include the external axes E1 to E6.
				PositionType = PositionType.AxisCoords;
				
				// initialize standard axis coordinates
				coordinates = new Dictionary<string, double>
				{
					{ "A1", position.A1 },
					{ "A2", position.A2 },
					{ "A3", position.A3 },
					{ "A4", position.A4 },
					{ "A5", position.A5 },
					{ "A6", position.A6 },
					{ "E1", position.E1 },
					{ "E2", position.E2 },
					{ "E3", position.E3 },
					{ "E4", position.E4 },
					{ "E5", position.E5 },
					{ "E6", position.E6 }
				};
			}

			public Position(string position)
			{
				if (string.IsNullOrEmpty(position))
				{
					throw new ArgumentNullException("position");
				}

				coordinates = new Dictionary<string, double>();

				// parse ADS struct
				var variable = ADSParser.Parse(position.Trim().ToUpperInvariant());
				if (variable != null && variable.IsStruct)
				{
					var fields = ((KRLDom.StructValue)variable).Fields;
					if (fields != null && fields.Length > 0)
					{
						// iterate over all struct variables
						// and evaluate known variables for initializing the coordinates map
							foreach(var field in fields)
							{
							// Every field is stored; a non-numeric value or a repeated name
							// throws.
							coordinates.Add(field.Name, Convert.ToDouble(field.Value.Value, CultureInfo.InvariantCulture));

							// The first recognised field decides the type: in {E1 0, A1 10, X 5},
							// E1 is skipped, A1 sets AxisCoords and X changes nothing.
							if (PositionType == PositionType.Unknown)
								{
								switch(field.Name.ToUpper(CultureInfo.InvariantCulture))
									{
										case "X":
										case "Y":
										case "Z":
										case "A":
										case "B":
										case "C":
									case "S":
									case "T":
											PositionType = PositionType.CartesianCoords;
											break;

										case "A1":
										case "A2":
										case "A3":
										case "A4":
										case "A5":
										case "A6":
											PositionType = PositionType.AxisCoords;
											break;
									}
								}
							}
						}
					}
				}

			/// <summary>
			/// The live dictionary is returned, so AbsoluteTarget adds offsets to it in place.
			/// </summary>
			public IDictionary<string, double> Coordinates
			{
				get
			    {
					return this.coordinates;
				}
			}

			public PositionType PositionType
			{
				get;
				private set;
			}
		}
    }
}
