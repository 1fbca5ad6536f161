/*
 * A KRL statement node that holds a list of assignments, carries a comment and can be cloned.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// A statement holding assignments.
    /// </summary>
    public interface IAssignmentHolder : IKrlStatement, IKrlNode, ICloneable, ICommentedItem
    {
        IList<IKrlAssignment> Assignments { get; }
    }
}
