/*
 * Element that owns a replaceable, mutable list of Assignment objects.
 */
using System.Collections.Generic;

namespace BelneVel.Krl.Interfaces
{
    public interface IAssignmentHolder
    {
        List<Assignment> Assignments { get; set; }
    }
}
