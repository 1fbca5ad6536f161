/*
 * Model of a whole process sequence that holds an observable list of processes. Both constructors
 * start Processes as a new empty collection. The copy constructor rebuilds each original process
 * as a new Process, passing copyRecursively down so that each process in turn copies its steps.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace LanviTix.Properties.Editors.ProcessSequence.Models
{
	public class ProcessSequence : ProcessSequenceElement, IProcessSequence
	{
		private ObservableCollection<IProcess> processes;

		#region PUBLIC API

		public ProcessSequence
			(IProcessSequence origProcessSequence, Boolean copyRecursively) :
			base(origProcessSequence, copyRecursively)
		{
			Init(origProcessSequence, copyRecursively);
		}

		#region Public properties
		public virtual ObservableCollection<IProcess> Processes
		{
			get
			{
				return processes;
			}
			set
			{
				processes = value;
				FirePropertyChanged(() => this.Processes);
			}
		}
		#endregion


		public ProcessSequence
			()
		{
			Init();
		}
		#endregion PUBLIC API

		#region INTERNAL IMPLEMENTATION

		private void Init()
		{
			Processes = new ObservableCollection<IProcess>();
		}

		private void Init(IProcessSequence origProcessSequence, Boolean copyRecursively)
		{
			// Initialize
			Init();

			// Copy data from sample but don't make a full copy if not required
			if (origProcessSequence == null || !copyRecursively)
			{
				return;
			}

			// Deep copy
			if (origProcessSequence.Processes != null)
			{
				foreach (var item in origProcessSequence.Processes)
				{
					// Each copied process receives the same flag, which makes the copy deep all
					// the way down to the steps.
					Process process = new Process(item, copyRecursively);
					Processes.Add(process);
				}
			}
			else
			{
				// A null source list gives null, not an empty list, so the copy keeps that
				// difference.
				Processes = null;
			}
		}

		#endregion INTERNAL IMPLEMENTATION
	}
}
