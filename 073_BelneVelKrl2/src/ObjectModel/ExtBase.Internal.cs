/*
 * Base Clone always throws, so each concrete EXT declaration must override it.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal abstract partial class ExtBase
    {
        public override object Clone()
        {
            throw new NotSupportedException("Must be handled in derived class");
        }
    }
}
