namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.SignalConnection.Common;

#if EARLIER_PROBLEM_TYPES // ProblemType and MultiprogProblems of an earlier version; the fuller ones are ProblemType.cs and MultiprogProblems.cs.
    /// <summary>
    /// The message type.
    /// </summary>
    public enum ProblemType
    {
        /// <summary>
        /// Problem type for duplicated segment Ids.
        /// </summary>
        DuplicateSegmentIds,
    }

    /// <summary>
    /// The message container class for multiple messages.
    /// </summary>
    public class MultiprogProblems : Dictionary<ProblemType, IList<object>>
    {
        /// <summary>
        /// Adds the specified message for the passed type to the dictionary.
        /// </summary>
        /// <param name="type">The message type.</param>
        /// <param name="message">The actual message.</param>
        public new void Add(ProblemType type, IList<object> message)
        {
            // An existing entry for the same type is replaced rather than throwing as
            // Dictionary.Add would, so only the last list per type is kept.
            this[type] = message;
        }
    }
#endif

    /// <summary>
    /// Static class containing method for validating a set of KRL segment variables.
    /// </summary>
    public static class MultiprogValidator
    {
        /// <summary>
        /// Finds duplicates in a passed set, where duplicate is defined as corresponding to the
        /// segment id and not being derived from a PDD signal.
        /// </summary>
        /// <param name="allSegments">The set of all variables.</param>
        /// <returns>An enumeration of key/value pairs of segment ID and list of variables with corresponding ID.</returns>
        public static IEnumerable<KeyValuePair<int, List<IMpVariable>>> FindDuplicateSegmentIds(IEnumerable<IMpVariable> allSegments)
        {
            if (allSegments == null)
            {
                throw new ArgumentNullException("allSegments");
            }

            // Only IDs with two or more non-PDD variables are returned. The result is
            // materialized, so callers enumerate a fixed snapshot.
            return GroupBySegmentIds(allSegments).Where(s => s.Value.Count > 1).ToList();
        }

        /// <summary>
        /// Gets plausibility problem for a passed project.
        /// </summary>
        /// <param name="project">The Multiprog project to check.</param>
        /// <returns>Container with all detected problems.</returns>
        public static MultiprogProblems GetPlausibilityProblems(IMpProjectData project)
        {
            var problems = new MultiprogProblems();
            // A null project, or null segments, throws a NullReferenceException here and not an
            // ArgumentNullException.
            var duplicates = FindDuplicateSegmentIds(project.Segments.AllVariables.Values.ToList()).ToList();
            if (duplicates.Count > 0)
            {
                // Each entry is a KeyValuePair of segment ID and variables, boxed as object.
                problems.Add(ProblemType.DuplicateSegmentIds, duplicates.ConvertAll(u => (object)u));
            }

            return problems;
        }

        private static Dictionary<int, List<IMpVariable>> GroupBySegmentIds(IEnumerable<IMpVariable> allSegments)
        {
            var dict = new Dictionary<int, List<IMpVariable>>();
            // Variables with PddFlag set are excluded, so they never count towards a duplicate.
            foreach (var segment in allSegments.Where(s => !s.PddFlag))
            {
                if (!dict.ContainsKey(segment.SegmentId))
                {
                    dict.Add(segment.SegmentId, new List<IMpVariable>());
                }

                dict[segment.SegmentId].Add(segment);
            }

            return dict;
        }
    }
}
