/*
 * Two kinds, Rotator and Translator, with implicit values 0 and 1.
 */
using BelneVel.Atoms.Device;
using BelneVel.PropertyGridWrappers.Common;
using BelneVel.WorkVisualCommonUI.PropertyGrid;

namespace BelneVel.PropertyGridWrappers.Wrappers
{
    internal enum ValidTypes
    {
        Rotator,
        Translator
    }
}
