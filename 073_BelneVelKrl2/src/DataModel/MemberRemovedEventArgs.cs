/*
 * Carries the member removed from an ArrayVariable's MemberRemoved event; a null member throws at
 * construction.
 */
using System;

namespace BelneVel.Krl2.DataModel
{
    internal class MemberRemovedEventArgs : EventArgs
    {
        public MemberRemovedEventArgs(ArrayMemberVariable member)
        {
            Member = member ?? throw new ArgumentNullException(nameof(member));
        }

        public ArrayMemberVariable Member { get; }
    }
}
