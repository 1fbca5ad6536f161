/*
 * Builds and resolves the string ids that identify programs, routines, statements and position
 * frames to remote clients. Each id is made by writing an object's Pointer value as 16 upper-case
 * hex digits and prefixing its owner's id: a program id is 16 characters, a routine or position
 * frame id is 32, and a statement id is 48. The lookup methods split an id into these 16-character
 * slices and walk down from the first robot's programs. At each level they match the slice against
 * the current valid objects. A lookup returns null when no live object has that pointer.
 */
using System.Globalization;
using System.Linq;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.RemoteAccess
{
    internal static class IdHelper
    {
        public static string GetId(this IProgram program)
        {
            // "X16" always pads to 16 digits, so a pointer of 0x1A2B becomes "0000000000001A2B"
            // and the fixed-width slicing in the lookup methods stays aligned.
            return program.Pointer.ToInt64().ToString("X16");
        }

        public static string GetId(this IRoutine routine)
        {
            // A routine with pointer 0x20 in program 0x10 gets "0000000000000010" +
            // "0000000000000020", a 32-character id.
            return routine.Program.GetId() + routine.Pointer.ToInt64().ToString("X16");
        }

        public static string GetId(this IStatement statement)
        {
            return statement.Routine.GetId() + statement.Pointer.ToInt64().ToString("X16");
        }

        public static string GetId(this IPositionFrame positionFrame)
        {
            return positionFrame.Program.GetId() + positionFrame.Pointer.ToInt64().ToString("X16");
        }

        public static IProgram GetProgram(this IKrlRobotExecutor robotExecutor, string id)
        {
            // HexNumber parsing into a long reads 16 hex digits as two's complement, so a negative
            // pointer written by GetId ("FFFFFFFFFFFFFFFF" for -1) parses back to the same value.
            var ptr = long.Parse(id, NumberStyles.HexNumber);
            // Only programs whose OriginalProgram is valid can match, so an id kept by a client
            // after its program becomes invalid resolves to null.
            return robotExecutor.ActiveProgramManager.GetAllPrograms().Select(s => s.OriginalProgram)
                .Where(o => o.IsValid)
                .FirstOrDefault(program => program.Pointer.ToInt64() == ptr);
        }

        public static IRoutine GetRoutine(this IKrlRobotExecutor robotExecutor, string id)
        {
            // An id shorter than 16 characters makes Substring throw ArgumentOutOfRangeException
            // rather than return null.
            var program = robotExecutor.GetProgram(id.Substring(0, 16));
            if (program == null)
                return null;
            var ptr = long.Parse(id.Substring(16), NumberStyles.HexNumber);

            // The main routine is checked apart from Routines, matching GetMethods, which lists it
            // separately. This check does not test IsValid.
            if (program.MainRoutine.Pointer.ToInt64() == ptr)
                return program.MainRoutine;

            return program.Routines.Where(o => o.IsValid).FirstOrDefault(routine => routine.Pointer.ToInt64() == ptr);
        }

        public static IStatement GetStatement(this IKrlRobotExecutor robotExecutor, string id)
        {
            // The first 32 characters are the owning routine's id, which GetRoutine splits again
            // into program and routine parts.
            var routine = robotExecutor.GetRoutine(id.Substring(0, 32));
            if (routine == null)
                return null;
            var ptr = long.Parse(id.Substring(32), NumberStyles.HexNumber);
            return routine.GetAllStatements()
                .Where(o => o.IsValid)
                .FirstOrDefault(statement => statement.Pointer.ToInt64() == ptr);
        }

        public static IPositionFrame GetPositionFrame(this IKrlRobotExecutor robotExecutor, string id)
        {
            var program = robotExecutor.GetProgram(id.Substring(0, 16));
            if (program == null)
                return null;
            // A position frame id holds only the program id and the frame pointer, because frames
            // are owned by the program and not by a routine.
            var ptr = long.Parse(id.Substring(16), NumberStyles.HexNumber);
            return program.Positions
                .Where(o => o.IsValid)
                .FirstOrDefault(positionFrame => positionFrame.Pointer.ToInt64() == ptr);
        }
    }
}
