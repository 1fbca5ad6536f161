/*
 * Builds the editable form of a whole set: each instruction is made editable and collected in a
 * list that callers can add to or remove from.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Update.Core
{
    /// <summary>
    /// Changeable deep copy of an instruction set. The attributes are copied into a new dictionary.
    /// </summary>
    public class EditableUpdateInstructionSet : IUpdateInstructionSet
    {
        public EditableUpdateInstructionSet(IUpdateInstructionSet instructionSet)
        {
            // A null instruction list becomes an empty one, so Instructions is never null here.
            Instructions = instructionSet.Instructions?.Select(i => i.ToEditable()).ToList() ?? new List<EditableUpdateInstruction>();
            // Null attributes stay null; otherwise the copy is a new dictionary, so edits to it
            // leave the source untouched.
            Attributes = instructionSet.Attributes == null ? null : new Dictionary<string, string>(instructionSet.Attributes);
            StartType = instructionSet.StartType;
            ScheduledStartTime = instructionSet.ScheduledStartTime;
        }

        public List<EditableUpdateInstruction> Instructions { get; }

        IReadOnlyList<IUpdateInstruction> IUpdateInstructionSet.Instructions => Instructions;

        public IDictionary<string, string> Attributes { get; set; }

        public UpdateStartType StartType { get; set; }

        public DateTime ScheduledStartTime { get; set; }
    }
}
