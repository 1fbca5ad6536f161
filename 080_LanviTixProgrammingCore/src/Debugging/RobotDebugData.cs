/*
 * Exposes a robot's current position, axes, tool, base, interpolation mode and load from KRL
 * system variables in controller memory. Each variable has its own change event, and a Tick event
 * is relayed from motion execution. The constructor watches each variable in the global memory
 * scope. Property getters read the live value through those watches and fall back to a default
 * when a variable is not watched. Tick attaches to the motion execution only while it has
 * subscribers. Dispose detaches the tick and all watches, after which properties return their
 * defaults.
 */
using System;
using System.Collections.Generic;
using LanviTix.ProgrammingCore.Execution;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Types;

namespace LanviTix.ProgrammingCore.Debugging
{
	internal partial class RobotDebugData : IRobotDebugData, IDisposable
	{
		#region Private Fields

		/// <summary>
		/// Keyed by variable name; property getters and change events both go through these
		/// watches.
		/// </summary>
		private readonly Dictionary<string, FastMemoryWatch> variables;

		private bool disposed;

		private ILanviTixMotionExecution motion;
		private EventHandler tick;
		private bool tickRegistered;
		/// <summary>
		/// Guards tick and tickRegistered, so concurrent add and remove cannot attach or detach the
		/// motion handler twice.
		/// </summary>
		private readonly object tickRegistration = new object();

		#endregion

		#region Public Constructors

		public RobotDebugData(IKrlController controller)
		{
			variables = new Dictionary<string, FastMemoryWatch>();
			Controller = controller;

			// Controllers that are not IKrlSlimController leave MemoryManager and motion null and
			// register no watches.
			var slimController = controller as IKrlSlimController;
			MemoryManager = slimController?.MemoryManager;
			motion = slimController?.MotionExecution as ILanviTixMotionExecution;

			var globalScope = slimController?.MemoryManager?.GetGlobalScope();
			if (globalScope == null)
			{
				return;
			}

			// A variable missing from the global scope still gets an entry, whose watch then only
			// ever returns the default.
			RegisterFastMemoryWatch(globalScope, "$POS_ACT", () => PositionChanged?.Invoke(this, EventArgs.Empty));
			RegisterFastMemoryWatch(globalScope, "$AXIS_ACT", () => AxesChanged?.Invoke(this, EventArgs.Empty));
			RegisterFastMemoryWatch(globalScope, "$TOOL_C", () => ToolFrameChanged?.Invoke(this, EventArgs.Empty));
			RegisterFastMemoryWatch(globalScope, "$ACT_TOOL_C", () => ToolNumberChanged?.Invoke(this, EventArgs.Empty));
			RegisterFastMemoryWatch(globalScope, "$BASE_C", () => BaseFrameChanged?.Invoke(this, EventArgs.Empty));
			RegisterFastMemoryWatch(globalScope, "$ACT_BASE_C", () => BaseNumberChanged?.Invoke(this, EventArgs.Empty));
			RegisterFastMemoryWatch(globalScope, "$IPO_MODE_C", () => IpoModeChanged?.Invoke(this, EventArgs.Empty));
			RegisterFastMemoryWatch(globalScope, "$LOAD_C", () => LoadChanged?.Invoke(this, EventArgs.Empty));
		}

		#endregion

		#region Public Events

		public event EventHandler Tick
		{
			add
			{
				lock (tickRegistration)
				{
					tick += value;
					// Attaches to the motion tick when the first handler arrives; RegisterTick
					// ignores later calls.
					if (tick != null)
					{
						RegisterTick();
					}
				}
			}
			remove
			{
				lock (tickRegistration)
				{
					tick -= value;
					// When the last handler leaves, the motion tick handler is detached.
					if (tick == null)
					{
						UnregisterTick();
					}
				}
			}
		}

		public event EventHandler AxesChanged;
		public event EventHandler PositionChanged;
		public event EventHandler ToolFrameChanged;
		public event EventHandler ToolNumberChanged;
		public event EventHandler BaseFrameChanged;
		public event EventHandler BaseNumberChanged;
		public event EventHandler IpoModeChanged;
		public event EventHandler LoadChanged;

		#endregion

		#region Public Methods

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Public Properties

		public IMemoryManager MemoryManager { get; }

		/// <summary>
		/// Null when $POS_ACT is unavailable. ToolNumber and BaseNumber likewise return -1 when
		/// their variable is unavailable.
		/// </summary>
		public IE6Pos Position => (IE6Pos)GetVariableValue<IStructure>("$POS_ACT", null);
		public IE6Axis Axes => (IE6Axis)GetVariableValue<IStructure>("$AXIS_ACT", null);
		public IFrame ToolFrame => (IFrame)GetVariableValue<IStructure>("$TOOL_C", null);
		public int ToolNumber => GetVariableValue("$ACT_TOOL_C", -1);
		public IFrame BaseFrame => (IFrame)GetVariableValue<IStructure>("$BASE_C", null);
		public int BaseNumber => GetVariableValue("$ACT_BASE_C", -1);
		/// <summary>
		/// Without a watched value, falls back to an EnumValue built from "BASE".
		/// </summary>
		public string IpoMode => GetVariableValue("$IPO_MODE_C", new EnumValue("BASE")).StringValue;

		public ILoadData Load
		{
			get
			{
				var structure = GetVariableValue<IStructure>("$LOAD_C", null);
				if (structure == null)
				{
					return null;
				}

				return new LoadData(structure);
			}
		}

		/// <summary>
		/// Null without a supported motion execution; the tool name is resolved from the current
		/// tool frame, and the base from the frame plus the base number.
		/// </summary>
		public string SimToolName => motion?.GetToolFromFrame(ToolFrame);
		public string SimBaseName => motion?.GetBaseFromFrame(BaseFrame, BaseNumber);
		public IKrlController Controller { get; }
		
		#endregion

		#region Protected Methods

		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
			{
				return;
			}

			if (disposing)
			{
				// The tick is detached before motion is cleared, since UnregisterTick needs motion
				// to remove the handler.
				UnregisterTick();

				foreach (var variable in variables)
				{
					variable.Value.Dispose();
				}

				motion = null;
				variables.Clear();
			}

			disposed = true;
		}

		#endregion

		#region Private Methods

		private T GetVariableValue<T>(string name, T defaultValue)
		{
			// Also the path taken after Dispose, since variables is emptied there.
			if (variables.TryGetValue(name, out FastMemoryWatch watch))
			{
				return watch.GetValue(defaultValue);
			}

			return defaultValue;
		}

		private void OnMotionTick(object sender, EventArgs e)
		{
			tick?.Invoke(this, EventArgs.Empty);
		}

		private void RegisterFastMemoryWatch(IMemoryScope scope, string name, Action onChange)
		{
			// Dictionary.Add throws on a repeated name; the constructor registers each name once.
			var watch = new FastMemoryWatch(scope, name, onChange);
			variables.Add(name, watch);
		}

		private void RegisterTick()
		{
			if (tickRegistered)
			{
				return;
			}

			// The flag is set even without motion, in which case Tick subscribers receive no
			// calls.
			if (motion != null)
			{
				motion.Tick += OnMotionTick;
			}

			tickRegistered = true;
		}

		private void UnregisterTick()
		{
			if (!tickRegistered)
			{
				return;
			}

			if (motion != null)
			{
				motion.Tick -= OnMotionTick;
			}

			tickRegistered = false;
		}

		#endregion
	}
}
