/*
 * Base class for scope statements whose display name derived classes compute in UpdateDisplayName,
 * which runs after creation and after loading. The managed program and the programs observer are
 * resolved lazily from the IoC container and cached.
 */
using System;

using Caliburn.Micro;

using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Statements;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements
{
	public abstract class EnhancedCustomScopeStatementBase : LanviTixScopeStatement, ICustomDisplayName
	{
		/// <summary>
		/// The custom settings key
		/// </summary>
		public static readonly string TITLE = "Title";

		#region Custom DisplayName

		public event EventHandler DisplayNameChanged;

		private string displayName;

		public string DisplayName
		{
			get { return displayName; }
			protected set
			{
				// Only an ordinally different value raises the event; while the name is still
				// null, any assignment raises it, even null.
				if (displayName == null || !displayName.Equals(value, StringComparison.Ordinal))
				{
					displayName = value;
					DisplayNameChanged?.Invoke(this, new EventArgs());
				}
			}
		}

		#endregion Custom DisplayName

		public IManagedProgram ManagedProgram
		{
			get
			{
				try
				{
					// Stays null and is retried on later reads until the routine's program is
					// valid; a NullReferenceException during resolution returns the cached value
					// instead.
					if (_managedProgram == null && Routine?.ValidOrDefault()?.Program?.ValidOrDefault() is IProgram)
						_managedProgram = IoC.Get<IProgramManagerProvider>().GetManagedProgram(Routine.Program);
				}
				catch (NullReferenceException)
				{
					// check if statements loads on startup
					return _managedProgram;
				}

				return _managedProgram;
			}
		}

		private IManagedProgram _managedProgram;

		protected IProgramsObserver ProgramsObserver
		{
			get
			{
				_programsObserver = _programsObserver ?? IoC.Get<IProgramsObserver>();
				return _programsObserver;
			}
		}

		private IProgramsObserver _programsObserver;

		protected abstract void UpdateDisplayName();

		public override string ToString()
		{
			return DisplayName;
		}

		protected override void OnCreated()
		{
			base.OnCreated();
			UpdateDisplayName();
		}

		protected override void OnLoaded()
		{
			base.OnLoaded();
			UpdateDisplayName();
		}
	}
}
