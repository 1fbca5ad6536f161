using System;

namespace BelneVel.Vrp.KcpControl
{
    /// <summary>
    /// Controller states as the controller's system variables report them (e.g. "#T1", "#P_ACTIVE").
    /// </summary>
    public static class KrcEnumTypes
    {
        /// <summary>
        /// Operation mode (<c>$MODE_OP</c>).
        /// </summary>
        public enum OperationMode
        {
            Unknown,
            T1,
            T2,
            Aut,
            Ext,
        }

        /// <summary>
        /// State of a program interpreter (<c>$PRO_STATE0</c>, <c>$PRO_STATE1</c>).
        /// </summary>
        public enum ProState
        {
            Unknown,
            P_Free,
            P_Reset,
            P_Active,
            P_Stop,
            P_End,
        }

        /// <summary>
        /// Kind of pendant connected to the controller (<c>$KCP_TYPE</c>).
        /// </summary>
        public enum KcpType
        {
            None,
            SmartPad,
            VirtualRemotePendant,
        }

        /// <summary>
        /// Parses an operation mode; "#EX" is <see cref="OperationMode.Ext"/>.
        /// </summary>
        public static OperationMode ParseOperationMode(string value)
        {
            string name = Normalize(value);
            if (string.Equals(name, "EX", StringComparison.OrdinalIgnoreCase))
            {
                return OperationMode.Ext;
            }

            return Parse(name, OperationMode.Unknown);
        }

        /// <summary>
        /// Parses an interpreter state.
        /// </summary>
        public static ProState ParseProState(string value)
        {
            return Parse(Normalize(value), ProState.Unknown);
        }

        /// <summary>
        /// Parses a pendant kind.
        /// </summary>
        public static KcpType ParseKcpType(string value)
        {
            return Parse(Normalize(value).Replace("_", string.Empty), KcpType.None);
        }

        private static string Normalize(string value)
        {
            return value.Trim().TrimStart('#');
        }

        private static T Parse<T>(string name, T unknown)
            where T : struct
        {
            return Enum.TryParse(name, true, out T result) && Enum.IsDefined(typeof(T), result) ? result : unknown;
        }
    }
}
