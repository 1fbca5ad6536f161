/*
 * Reports, for each of the four variable settings, the value before and after a committed edit and
 * whether it changed.
 */
using System;

namespace Landalia.TechnologyCore
{
    public class VariableChangedEventArgs : EventArgs
    {
        public PropertyChangedInfo<string> ModulePath { get; set; }
        public PropertyChangedInfo<BelneVel.Krl2.DataModel.VariableModifiers> VariableModifiers { get; set; }
        public PropertyChangedInfo<string> VariableName { get; set; }
        public PropertyChangedInfo<bool> VariableRequired { get; set; }
    }
}
