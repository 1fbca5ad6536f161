/*
 * Serializable project update setting; None is an alias of Never, both zero.
 */
using System;

namespace BelneVel.BrisaLio.ProjectManager
{
    [Serializable]
    public enum AutoProjectUpdateType
    {
        Never = 0,
        RoboTeam = 1,
        Allways = 2,
        None = Never
    };
}
