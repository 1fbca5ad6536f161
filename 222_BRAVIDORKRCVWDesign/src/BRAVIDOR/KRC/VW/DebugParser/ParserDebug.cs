/*
 * Keeps a shared bit mask of parser debug categories, lets callers set bits, and masks a caller's
 * categories against it.
 */
using System;
using System.Diagnostics;

namespace BRAVIDOR.KRC.VW.DebugParser
{
    public class ParserDebug
    {
        /// <summary>
        /// Starts at zero, so no category is on until a TurnOn method runs.
        /// </summary>
        static public uint DebugFlags = 0;

        /// <summary>
        /// Distinct powers of two, so categories combine with OR.
        /// </summary>
        public const UInt32 DebugSource = 1;
        public const UInt32 DebugNonVWStatements = 2;
        public const UInt32 DebugStatementCreation = 4;
        public const UInt32 DebugExpressionParsing = 8;
        public const UInt32 DebugVariableCreation = 16;

        [Conditional("DEBUG")]
        public static void WriteDebugText(uint flagsToTest, string debugText)
        {
            // Nonzero only on shared bits, e.g. 8 & 9 gives 8.
            uint flags = DebugFlags & flagsToTest;
        }

        [Conditional("DEBUG")]
        public static void OutdentDebugText(uint flagsToTest)
        {
            uint flags = DebugFlags & flagsToTest;
        }

        [Conditional("DEBUG")]
        public static void IndentDebugText(uint flagsToTest)
        {
            uint flags = DebugFlags & flagsToTest;
        }

        [Conditional("DEBUG")]
        public static void TurnOnDebugSource()
        {
            // OR keeps bits already set; repeating it has no effect.
            DebugFlags |= DebugSource;
        }

        [Conditional("DEBUG")]
        public static void TurnOnDebugExpression()
        {
            DebugFlags |= DebugExpressionParsing;
        }
    }

}
