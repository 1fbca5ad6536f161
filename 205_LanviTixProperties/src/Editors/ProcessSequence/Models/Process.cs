/*
 * Model of a process that keeps an observable list of steps on top of the parameterized base
 * element. Both constructors start Steps as a new empty collection. The copy constructor then
 * rebuilds each original step as a new Step, but only when copyRecursively is set.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;

namespace LanviTix.Properties.Editors.ProcessSequence.Models
{
	public class Process : ProcessSequenceElementWithParameters, IProcess
	{
		private ObservableCollection<IStep> steps;

		#region PUBLIC API

		public Process
			(IProcess origProcess, Boolean copyRecursively) :
			base(origProcess, copyRecursively)
		{
			Init(origProcess, copyRecursively);
		}

		#region Public properties

		public virtual ObservableCollection<IStep> Steps
		{
			get
			{
				return steps;
			}
			set
			{
				steps = value;
				// Replacing the whole collection raises a change notification; adding or removing
				// items does not go through this setter.
				FirePropertyChanged(() => this.Steps);
			}
		}

		#endregion

		public Process
			()
		{
			Init();
		}

		#endregion PUBLIC API

		#region INTERNAL IMPLEMENTATION

		private void Init(IProcess origProcess, Boolean copyRecursively)
		{
			// Initialize
			Init();

			// Copy data from sample but don't make a full copy if not required
			if (origProcess == null || !copyRecursively)
			{
				return;
			}

			// Deep copy
			if (origProcess.Steps != null)
			{
				foreach (var item in origProcess.Steps)
				{
					Step step = new Step(item, copyRecursively);
					Steps.Add(step);
				}
			}
			else
			{
				// A null source list yields null rather than empty, so the copy keeps that
				// difference.
				Steps = null;
			}
		}

		private void Init()
		{
			Steps = new ObservableCollection<IStep>();
		}

		#endregion INTERNAL IMPLEMENTATION
	}
}
