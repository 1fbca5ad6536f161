/*
 * Contract for getting an ordered list from UnsortedSequence, with rules passed in as a plain
 * object.
 */
using System.Collections.Generic;

namespace BelneVel.MadaConfig.CodeGeneration
{
    public interface ISequenceProvider<T>
    {
        IEnumerable<T> UnsortedSequence { get; set; }

        void SetRules(object rules);

        IList<T> GetSequence();

        void Reset();
    }
}
