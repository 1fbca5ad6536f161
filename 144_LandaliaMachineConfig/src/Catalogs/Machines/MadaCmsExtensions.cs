/*
 * Extension helpers that tell whether a parameter set holds values for a protobuf message type.
 * They collect the CMS ids annotated on the type's descendant fields and probe each one through
 * ContainsAny. Ids may carry an axis placeholder "{x}". Each check tries the id as written, then
 * with the placeholder replaced by concrete axis numbers: all axes from 1 to AxisCount, a given
 * list, or a single axis. The first hit returns true.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using JetBrains.Annotations;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    internal static class MadaCmsExtensions
    {
        /// <summary>
        /// ContainsEkoData(axisNumber) checks this single id directly instead of going through a
        /// descriptor.
        /// </summary>
        private const string EkoDataCmsId = "achsspez.A{x}.Mechanik.Dynamik.EKO.HaftreibungAntrieb";

        public static bool Contains<T>([NotNull] this IMadaParameters madaParameters)
            where T : IMessage
        {
            // Reads the static Descriptor property through reflection. If the value is not a
            // MessageDescriptor, the cast gives null, no ids are yielded and the method returns
            // false.
            var descriptor = typeof(T).GetProperty("Descriptor").GetValue(null) as MessageDescriptor;
            var cmsIds = GetAllMadaCmsIds(descriptor);

            foreach (var cmsId in cmsIds)
            {
                if (madaParameters.ContainsAny(cmsId))
                {
                    return true;
                }

                // Axes run from 1 to AxisCount inclusive. With AxisCount 2, "A{x}" is tried as
                // written, then as "A1" and "A2". With AxisCount 0, only the id as written is
                // tested.
                for (int axisNumber = 1; axisNumber <= madaParameters.AxisCount; axisNumber++)
                {
                    if (madaParameters.ContainsAny(cmsId.Replace("{x}", axisNumber.ToString())))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Probes only the listed axes; with no numbers passed, only the id as written is tested.
        /// </summary>
        public static bool Contains<T>([NotNull] this IMadaParameters madaParameters, params int[] axisNumbers)
            where T : IMessage
        {
            var descriptor = typeof(T).GetProperty("Descriptor").GetValue(null) as MessageDescriptor;
            var cmsIds = GetAllMadaCmsIds(descriptor);

            foreach (var cmsId in cmsIds)
            {
                if (madaParameters.ContainsAny(cmsId))
                {
                    return true;
                }

                foreach (int axisNumber in axisNumbers)
                {
                    if (madaParameters.ContainsAny(cmsId.Replace("{x}", axisNumber.ToString())))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if the <paramref name="madaParameters"/> contain data of a type which is specified by <paramref name="descriptor"/> for the given <paramref name="axisNumber"/>.
        /// </summary>
        public static bool ContainsData(this IMadaParameters madaParameters, [NotNull] MessageDescriptor descriptor, int axisNumber)
        {
            var cmsIds = GetAllMadaCmsIds(descriptor);

            foreach (var cmsId in cmsIds)
            {
                if (madaParameters.ContainsAny(cmsId))
                {
                    return true;
                }

                // For axis 3, "achsspez.A{x}..." is probed as "achsspez.A3...". Ids without the
                // placeholder are simply tested twice.
                if (madaParameters.ContainsAny(cmsId.Replace("{x}", axisNumber.ToString())))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if the <paramref name="madaParameters"/> contain data of a type which is specified by <paramref name="descriptor"/> for all axes.
        /// </summary>
        public static bool ContainsData(this IMadaParameters madaParameters, [NotNull] MessageDescriptor descriptor)
        {
            var cmsIds = GetAllMadaCmsIds(descriptor);

            foreach (var cmsId in cmsIds)
            {
                if (madaParameters.ContainsAny(cmsId))
                {
                    return true;
                }

                for (int axisNumber = 1; axisNumber <= madaParameters.AxisCount; axisNumber++)
                {
                    if (madaParameters.ContainsAny(cmsId.Replace("{x}", axisNumber.ToString())))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // Use this method instead of MadaParameters.ContainsData<DynamicData>() 
        // because this one works also for catalog OemMadaParameters.
        public static bool ContainsDymamicData(this IMadaParameters madaParameters) => ContainsData(madaParameters, DynamicData.Descriptor);

        public static bool ContainsEkoData(this IMadaParameters madaParameters, int axisNumber)
        {
            // For axis 2, the second probe is
            // "achsspez.A2.Mechanik.Dynamik.EKO.HaftreibungAntrieb".
            return madaParameters.ContainsAny(EkoDataCmsId)
                || madaParameters.ContainsAny(EkoDataCmsId.Replace("{x}", axisNumber.ToString()));
        }

        public static bool ContainsEkoData(this IMadaParameters madaParameters)
            => ContainsData(madaParameters, EkoProperties.Descriptor);

        public static IEnumerable<string> GetAllMadaCmsIds([CanBeNull] this MessageDescriptor descriptor)
        {
            // A null descriptor yields no ids, so every Contains or ContainsData check built on it
            // returns false.
            if (descriptor == null)
            {
                yield break;
            }

            foreach (var fieldDescriptor in descriptor.GetDescendantFields())
            {
                string cmsId = fieldDescriptor.GetMadaCmsId();

                // Fields without an id, and those marked "UNKNOWN", are dropped so they are never
                // probed.
                if (cmsId != null && cmsId != "UNKNOWN")
                {
                    yield return cmsId;
                }
            }
        }

        /// <summary>
        /// Returns the cmsId for the given axis.
        /// </summary>
        public static string GetMadaCmsId([NotNull] this FieldDescriptor fieldDescriptor, int axisNumber)
        {
            string cmsId = fieldDescriptor.GetMadaCmsId();

            // A null or empty id is returned unchanged. Otherwise every "{x}" is replaced, and an
            // id without the placeholder comes back as it was.
            if (string.IsNullOrEmpty(cmsId))
            {
                return cmsId;
            }

            return cmsId.Replace("{x}", axisNumber.ToString());
        }
    }
}
