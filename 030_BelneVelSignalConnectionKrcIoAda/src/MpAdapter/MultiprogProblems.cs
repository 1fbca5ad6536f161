/*
 * Collects hint objects grouped by problem type. Add creates a type's list on first use, so a type
 * added with null hints still makes AnyProblems true. Later adds append hints and keep duplicates.
 * Enumeration yields the stored type-to-list pairs.
 */
using System.Collections;
using System.Collections.Generic;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter {
	public class MultiprogProblems : IEnumerable<KeyValuePair<ProblemType, List<object>>> {
		public MultiprogProblems() {
			Problems = new Dictionary<ProblemType, List<object>>();
		}

		public bool AnyProblems {
			get {
				if (Problems == null || Problems.Count == 0) return false;
				return true;
			}
		}

		protected Dictionary<ProblemType, List<object>> Problems { get; set; }

		public void Add(ProblemType problemType, IList<object> errorHints) {
			if (!Problems.ContainsKey(problemType)) {
				Problems.Add(problemType, new List<object>());
			}
			List<object> hints = Problems[problemType];
			if(errorHints != null) {
				hints.AddRange(errorHints);
			}
		}

		public IEnumerator<KeyValuePair<ProblemType, List<object>>> GetEnumerator() {
			return Problems.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return Problems.GetEnumerator();
		}
	}
}
