/*
 * Pairs a routine with a flag marking it as the main routine; the one-argument constructor sets
 * the flag to false. CodeBuilder and ProgramData stay null after construction, and their setters
 * are internal, so only this assembly can fill them.
 */
namespace LanviTix.ProgrammingCore.Transformation.KrlToModel
{
    using System;
    using TelveVo.Create3D;
    using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
    using BelneVel.Krl2.Annotations;

    internal class RoutineTransformationContext : IRoutineTransformationContext
    {
        public RoutineTransformationContext([NotNull] IRoutine routine, bool isMainRoutine)
        {
            this.Routine = routine ?? throw new ArgumentNullException(nameof(routine));
            this.IsMainRoutine = isMainRoutine;
        }

        public RoutineTransformationContext(IRoutine routine)
            : this(routine, false)
        {
        }

        public IRoutine Routine { get; }

        public bool IsMainRoutine { get; }

        public ICodeBuilder CodeBuilder { get; internal set; }

        public IProgramData ProgramData { get; internal set; }
    }
}
