/*
 * Flags for X, Y, Z, A, B and C, one bit each, so they combine freely; for example X|Z is 1+4=5.
 */
using System;

namespace BelneVel.MadaConfiguration.ViewModel
{
	[Flags]
	internal enum BitValues
	{
		None = 0,
		BitValueX = 1,
		BitValueY = 1 << 1,
		BitValueZ = 1 << 2,
		BitValueA = 1 << 3,
		BitValueB = 1 << 4,
		BitValueC = 1 << 5
	}
}
