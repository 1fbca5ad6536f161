/*
 * Holds one Io value, exposed as Index.
 */
using System;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl
{
    public class SignalTo
    {
        public Io Index { get; set; }
    }
}
