using System;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    /// <summary>
    /// Specifies the scope in which a variable is located.
    /// </summary>
    /// <remarks>NotSpecified variables can be located in all scopes. Their actual location is
    /// specified by their parent variable.</remarks>
    /// <remarks>System scope variables do not have a module path.</remarks>
    /// <remarks>GlobalDat scope variables have a Dat path.</remarks>
    /// <remarks>LocalDat scope variables have a Src path.</remarks>
    /// <remarks>Runtime scope variables may be located in all global scopes.</remarks>
    [Flags]
    public enum KrlVariableScope
    {
        /// <summary>
        /// Flags values are powers of two, so new scopes must use the next free bit, 0x10.
        /// </summary>
        NotSpecified = 0x0,
        System = 0x1,
        GlobalDat = 0x2,
        LocalDat = 0x4,
        /// <summary>
        /// Runtime may be combined with a global scope, for example GlobalDat | Runtime, which is
        /// 0xA.
        /// </summary>
        Runtime = 0x8,
    }
}
