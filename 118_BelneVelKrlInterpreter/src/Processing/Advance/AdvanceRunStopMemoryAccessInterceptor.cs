/*
 * Wraps an IMemoryAccess so that listed system variables get an extra access rule built from the
 * motion wait object. Type lookups and Contains pass straight through. Get resolves a value once
 * per identifier and checks it, and every value it points to, against the read and write name
 * sets. A match is wrapped in a RestrictedMemoryValue whose rule combines
 * AccessRules.WaitForMotion with the value's own rule. Results are cached per identifier, and the
 * wrappers created here are disposed with the interceptor.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Memory.Rules;
using BelneVel.KrlInterpreter.Memory.Values;
using BelneVel.KrlInterpreter.Motion;

namespace BelneVel.KrlInterpreter.Processing.Advance
{
    internal class AdvanceRunStopMemoryAccessInterceptor : IMemoryAccess, IDisposable
    {
        /// <summary>
        /// Matched by name ignoring case; a match sets stopOnRead. $EXTSTARTTYP, $IDENT_STATE and
        /// $OUT also appear in the write set, so they get both flags.
        /// </summary>
        [NotNull]
        private static readonly ICollection<string> AdvanceRunStopReadVariables
            = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
              {
                  "$ALARM_STOP",
                  "$ALARM_STOP_INTERN",
                  "$ANIN",
                  "$AXIS_ACT",
                  "$AXIS_ACT_EXTPOS",
                  "$AXIS_ACT_MEAS",
                  "$AXIS_ACTMOD",
                  "$AXIS_BACK",
                  "$AXIS_FOR",
                  "$AXIS_INT",
                  "$AXIS_MOT",
                  "$AXIS_RET",
                  "$B_IN",
                  "$B_OUT",
                  "$EM_STOP",
                  "$ENCODER_RAW_POS",
                  "$EXTSTARTTYP",
                  "$HOLDING_TORQUE",
                  "$IDENT_STATE",
                  "$IN",
                  "$IN_HOME",
                  "$ON_PATH",
                  "$OUT",
                  "$POS_ACT",
                  "$POS_ACT_MES",
                  "$POS_BACK",
                  "$POS_FOR",
                  "$POS_INT",
                  "$POS_RET",
                  "$POSITIONTRACKER",
                  "$REVO_NUM",
                  "$SAFETY_SW",
                  "$SINGUL_DIST",
                  "$TORQUE_AXIX_ACT",
              };

        /// <summary>
        /// A name matched here sets stopOnWrite.
        /// </summary>
        [NotNull]
        private static readonly ICollection<string> AdvanceRunStopWriteVariables
            = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
              {
                  "$ABS_RELOAD",
                  "$ABS_UPDATE",
                  "$ACT_EX_AX",
                  "$ANOUT",
                  "$AXWORKSPACE",
                  "$CYLWORKSPACE",
                  "$EKO_DAT",
                  "$EXTSTARTTYP",
                  "$IBUS_OFF",
                  "$IBUS_ON",
                  "$IDENT_STATE",
                  "$OUT",
                  "$OV_APPL",
                  "$OV_PRO",
                  "$PAL_MODE",
                  "$SR_OV_RED",
                  "$SR_VEL_RED",
                  "$SR_WORKSPACE_RED",
                  "$WORKSPACE",
                  "$MOTION_MODE",
                  "$CP_VEL_MODE",
                  "$SPL_VEL_MODE",
                  "$SPL_VEL_RESTR",
                  "$VEL_APPL",
              };

        private readonly IMemoryAccess originalMemoryAccess;
        private readonly IMotionWait motionQueueWait;
        /// <summary>
        /// Per-identifier cache, so repeated Get calls return the same instance and wrappers are
        /// built only once.
        /// </summary>
        private readonly Dictionary<MemoryResolveIdentifier, IMemoryValue> resolvedMemoryValues;
        /// <summary>
        /// Only the RestrictedMemoryValue wrappers made here; values passed through unchanged are
        /// never disposed by this class.
        /// </summary>
        private readonly List<IMemoryValue> toDisposeMemoryValues;

        private bool disposed;

        public AdvanceRunStopMemoryAccessInterceptor([NotNull] IMemoryAccess originalMemoryAccess,
                                                     [NotNull] IMotionWait motionQueueWait)
        {
            this.originalMemoryAccess = originalMemoryAccess;
            this.motionQueueWait = motionQueueWait;
            resolvedMemoryValues = new Dictionary<MemoryResolveIdentifier, IMemoryValue>(2);
            toDisposeMemoryValues = new List<IMemoryValue>(2);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool ContainsType([NotNull] string name)
        {
            return originalMemoryAccess.ContainsType(name);
        }

        public bool TryGetType([NotNull] string name, out ITypeDescriptor typeDescriptor)
        {
            return originalMemoryAccess.TryGetType(name, out typeDescriptor);
        }

        public ITypeDescriptor GetType(string name)
        {
            return originalMemoryAccess.GetType(name);
        }

        public IMemoryValue Get(MemoryResolveIdentifier resolveIdentifier)
        {
            return GetWrappedMemoryValueAccess(resolveIdentifier);
        }

        public bool Contains(MemoryResolveIdentifier resolveIdentifier)
        {
            return originalMemoryAccess.Contains(resolveIdentifier);
        }

        public bool TryGet(MemoryResolveIdentifier resolveIdentifier, out IMemoryValue memoryValue)
        {
            // Checks Contains first, so an unknown identifier yields false and null instead of
            // reaching Get.
            if (!Contains(resolveIdentifier))
            {
                memoryValue = null;
                return false;
            }
            memoryValue = Get(resolveIdentifier);
            return true;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Disposal runs only once and only on the explicit path; later calls just set the flag
            // again.
            if (!disposed && disposing && toDisposeMemoryValues != null)
            {
                foreach (var memoryValue in toDisposeMemoryValues)
                {
                    memoryValue.Dispose();
                }
            }
            disposed = true;
        }

        private static bool IsStopVariable(IMemoryValue memoryValue, [CanBeNull] out bool stopOnWrite,
                                           [CanBeNull] out bool stopOnRead)
        {
            stopOnWrite = false;
            stopOnRead = false;
            var values = GetSelfAndReferenced(memoryValue);

            foreach (var value in values)
            {
                // Values whose scope has a Function are skipped, so only names outside a function
                // scope count.
                if (value.Scope.Function != null)
                {
                    continue;
                }
                // Flags are OR-ed across the pointer chain. For example, a pointer to $IN yields
                // the pointer and then $IN, giving stopOnRead true and stopOnWrite false.
                stopOnWrite = AdvanceRunStopWriteVariables.Contains(value.Name) || stopOnWrite;
                stopOnRead = AdvanceRunStopReadVariables.Contains(value.Name) || stopOnRead;
            }
            return stopOnRead || stopOnWrite;
        }

        [NotNull]
        [ItemNotNull]
        private static IEnumerable<IMemoryValue> GetSelfAndReferenced(IMemoryValue memoryValue)
        {
            yield return memoryValue;

            // Recurses through chained pointers and stops at a pointer whose target is null.
            if (memoryValue is IMemoryValuePointer pointer && pointer.MemoryValue != null)
            {
                foreach (var memoryValueFromReference in GetSelfAndReferenced(pointer.MemoryValue))
                {
                    yield return memoryValueFromReference;
                }
            }
        }

        [CanBeNull]
        private IMemoryValue GetWrappedMemoryValueAccess(MemoryResolveIdentifier resolveIdentifier)
        {
            if (resolvedMemoryValues.TryGetValue(resolveIdentifier, out var resultMemoryAccess))
            {
                return resultMemoryAccess;
            }

            var originalMemoryAccess = this.originalMemoryAccess.Get(resolveIdentifier);
            if (IsStopVariable(originalMemoryAccess, out var stopOnWrite, out var stopOnRead))
            {
                // The value's original rule is kept in the combination, so its existing
                // restrictions still apply alongside the wait rule.
                resultMemoryAccess
                    = new RestrictedMemoryValue(originalMemoryAccess,
                                                AccessRules.Combined(AccessRules.WaitForMotion(motionQueueWait,
                                                                                               stopOnRead, stopOnWrite),
                                                                     originalMemoryAccess.AccessRule));
                toDisposeMemoryValues.Add(resultMemoryAccess);
            }
            else
            {
                resultMemoryAccess = originalMemoryAccess;
            }

            // Unmatched values are cached too, so later lookups skip IsStopVariable entirely.
            resolvedMemoryValues.Add(resolveIdentifier, resultMemoryAccess);

            return resultMemoryAccess;
        }
    }
}
