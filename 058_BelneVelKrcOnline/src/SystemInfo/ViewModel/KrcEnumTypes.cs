namespace BelneVel.KrcOnline.SystemInfo.ViewModel
{
    using System;

    /// <summary>
    /// Controller enumerations as the kernel reports them (e.g. "#T1", "#P_ACTIVE").
    /// </summary>
    public static class KrcEnumTypes
    {
        public enum OperationMode
        {
            Unknown,
            T1,
            T2,
            AUT,
            EX,

            // Names of the other version (198): automatic, external automatic, and Crd, the last of the
            // manual modes.
            Automatic = AUT,
            ExternalAutomatic = EX,
            Crd = T2
        }

        public enum ProgramState
        {
            Unknown,
            P_FREE,
            P_RESET,
            P_ACTIVE,
            P_STOP,
            P_END
        }

        public static OperationMode ParseOperationMode(string value) => Parse(value, OperationMode.Unknown);

        public static ProgramState ParseProgramState(string value) => Parse(value, ProgramState.Unknown);

        private static T Parse<T>(string value, T unknown)
            where T : struct
        {
            return Enum.TryParse(value.Trim().TrimStart('#'), true, out T result) ? result : unknown;
        }
    }
}
