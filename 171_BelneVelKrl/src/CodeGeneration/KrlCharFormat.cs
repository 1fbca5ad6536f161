/*
 * Chooses how char data is rendered: as a string, as KRL binary, as KRL hexadecimal, or
 * automatically.
 */
using System;

namespace BelneVel.Krl.CodeGeneration
{
    public enum KrlCharFormat
    {
        String,
        KrlBinary,
        KrlHexadecimal,
        Automatic
    }
}
