/*
 * Holds axis-specific workspace limits for a KRL controller: a negative and a positive bound for
 * each of the robot axes A1 to A6 and the external axes E1 to E6, plus a name, an Active flag and
 * a monitoring mode. ReadWorkspaces reads the $AXWORKSPACE array from a machine data model and
 * builds one value per element. It takes each name from a separate numbered variable and
 * everything else through ReadStruct. FillStruct writes the same members back into a KRL
 * structure, and GetAxesValues lists the 24 limits in the member order both methods use. Because
 * the type is a struct, ReadStruct and the property setters change only the copy they are called
 * on.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;

namespace BelneVel.MadaConfiguration.KrcTypes
{
    public struct AxisWorkspace
    {
        public double A1Negative { get; set; }
        public double A1Positive { get; set; }
        public double A2Negative { get; set; }
        public double A2Positive { get; set; }
        public double A3Negative { get; set; }
        public double A3Positive { get; set; }
        public double A4Negative { get; set; }
        public double A4Positive { get; set; }
        public double A5Negative { get; set; }
        public double A5Positive { get; set; }
        public double A6Negative { get; set; }
        public double A6Positive { get; set; }
        /// <summary>
        /// Active is neither read by ReadStruct nor written by FillStruct, and ReadWorkspaces
        /// leaves it at its default of false.
        /// </summary>
        public bool Active { get; set; }
        public double E1Negative { get; set; }
        public double E1Positive { get; set; }
        public double E2Negative { get; set; }
        public double E2Positive { get; set; }
        public double E3Negative { get; set; }
        public double E3Positive { get; set; }
        public double E4Negative { get; set; }
        public double E4Positive { get; set; }
        public double E5Negative { get; set; }
        public double E5Positive { get; set; }
        public double E6Negative { get; set; }
        public double E6Positive { get; set; }
        public BoxMode Mode { get; set; }
        /// <summary>
        /// Name is not part of the KRL structure. ReadWorkspaces fills it from a separate numbered
        /// name variable, and FillStruct does not write it.
        /// </summary>
        public string Name { get; set; }

        public static IList<AxisWorkspace> ReadWorkspaces(IKrlDatModel machineDat)
        {
            // The whole array is fetched as structures, and its Length sets the initial capacity
            // of the result list.
            var arrayWorkspace = machineDat.GetVariable<KrlArrayClass<KrlStructClass>>("$AXWORKSPACE");
            var result = new List<AxisWorkspace>(arrayWorkspace.Length);
            int index = 0;
            foreach (var workspaceStruct in arrayWorkspace)
            {
                // The counter is raised before it is used, so names are 1-based: the first array
                // element takes its name from $AXWORKSPACE_NAME1, the second from
                // $AXWORKSPACE_NAME2.
                index++;
                var workspace = new AxisWorkspace();
                workspace.Name = machineDat.GetVariable<KrlCharArrayClass>("$AXWORKSPACE_NAME" + index.ToString()).GetString();
                // The value is filled completely before Add, because Add stores a copy of the
                // struct. Calling ReadStruct later on result[i] would change only a temporary
                // copy, not the stored element.
                workspace.ReadStruct(workspaceStruct);
                result.Add(workspace);

                // The loop ends as soon as the counter exceeds 8, so array elements after that
                // point are not read at all.
                if (index > 8)
                {
                    break;
                }
            }

            // The list is returned as an array, so callers receive a fixed-size IList on which Add
            // and Remove throw NotSupportedException.
            return result.ToArray();
        }

        /// <summary>
        /// Writes the 24 limits under the KRL member names A1_N to E6_P, negative before positive
        /// for each axis, and then sets the MODE enumeration. Name and Active are not written.
        /// </summary>
        public void FillStruct([NotNull] KrlStructClass krlStruct)
        {
            if (krlStruct == null)
            {
                throw new ArgumentNullException("krlStruct");
            }

            krlStruct.SetValue("A1_N", A1Negative);
            krlStruct.SetValue("A1_P", A1Positive);
            krlStruct.SetValue("A2_N", A2Negative);
            krlStruct.SetValue("A2_P", A2Positive);
            krlStruct.SetValue("A3_N", A3Negative);
            krlStruct.SetValue("A3_P", A3Positive);
            krlStruct.SetValue("A4_N", A4Negative);
            krlStruct.SetValue("A4_P", A4Positive);
            krlStruct.SetValue("A5_N", A5Negative);
            krlStruct.SetValue("A5_P", A5Positive);
            krlStruct.SetValue("A6_N", A6Negative);
            krlStruct.SetValue("A6_P", A6Positive);
            krlStruct.SetValue("E1_N", E1Negative);
            krlStruct.SetValue("E1_P", E1Positive);
            krlStruct.SetValue("E2_N", E2Negative);
            krlStruct.SetValue("E2_P", E2Positive);
            krlStruct.SetValue("E3_N", E3Negative);
            krlStruct.SetValue("E3_P", E3Positive);
            krlStruct.SetValue("E4_N", E4Negative);
            krlStruct.SetValue("E4_P", E4Positive);
            krlStruct.SetValue("E5_N", E5Negative);
            krlStruct.SetValue("E5_P", E5Positive);
            krlStruct.SetValue("E6_N", E6Negative);
            krlStruct.SetValue("E6_P", E6Positive);

            // MODE is cast directly, so a member of any other type throws InvalidCastException
            // before the mode is set.
            var enumerationClass = (KrlEnumerationClass)krlStruct["MODE"];
            // Each BoxMode maps to exactly one KRL literal, and BoxMode.InsideSop is written as
            // INSIDE_STOP. Any other value throws after the 24 limits have already been written,
            // which leaves the target structure partly updated.
            switch (Mode)
            {

                case BoxMode.Off:
                    enumerationClass.SetValue("OFF");
                    break;
                case BoxMode.Inside:
                    enumerationClass.SetValue("INSIDE");
                    break;
                case BoxMode.Outside:
                    enumerationClass.SetValue("OUTSIDE");
                    break;
                case BoxMode.InsideSop:
                    enumerationClass.SetValue("INSIDE_STOP");
                    break;
                case BoxMode.OutsideStop:
                    enumerationClass.SetValue("OUTSIDE_STOP");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Yields the limits lazily in KRL member order: A1 negative, A1 positive, then A2, and so
        /// on up to E6 positive, 24 values in all. As a struct iterator it works on a copy of the
        /// instance taken at the call, so later changes to the original are not seen.
        /// </summary>
        public IEnumerable<double> GetAxesValues()
        {
            yield return A1Negative;
            yield return A1Positive;
            yield return A2Negative;
            yield return A2Positive;
            yield return A3Negative;
            yield return A3Positive;
            yield return A4Negative;
            yield return A4Positive;
            yield return A5Negative;
            yield return A5Positive;
            yield return A6Negative;
            yield return A6Positive;

            yield return E1Negative;
            yield return E1Positive;
            yield return E2Negative;
            yield return E2Positive;
            yield return E3Negative;
            yield return E3Positive;
            yield return E4Negative;
            yield return E4Positive;
            yield return E5Negative;
            yield return E5Positive;
            yield return E6Negative;
            yield return E6Positive;
        }

        /// <summary>
        /// Reads the 24 limits with GetTypedValue&lt;double&gt; and derives Mode from the MODE
        /// literal. Name and Active keep whatever values they already had.
        /// </summary>
        public void ReadStruct([NotNull] KrlStructClass krlStruct)
        {
            if (krlStruct == null)
            {
                throw new ArgumentNullException("krlStruct");
            }

            this.A1Negative = krlStruct.GetTypedValue<double>("A1_N");
            this.A1Positive = krlStruct.GetTypedValue<double>("A1_P");
            this.A2Negative = krlStruct.GetTypedValue<double>("A2_N");
            this.A2Positive = krlStruct.GetTypedValue<double>("A2_P");
            this.A3Negative = krlStruct.GetTypedValue<double>("A3_N");
            this.A3Positive = krlStruct.GetTypedValue<double>("A3_P");
            this.A4Negative = krlStruct.GetTypedValue<double>("A4_N");
            this.A4Positive = krlStruct.GetTypedValue<double>("A4_P");
            this.A5Negative = krlStruct.GetTypedValue<double>("A5_N");
            this.A5Positive = krlStruct.GetTypedValue<double>("A5_P");
            this.A6Negative = krlStruct.GetTypedValue<double>("A6_N");
            this.A6Positive = krlStruct.GetTypedValue<double>("A6_P");
            this.E1Negative = krlStruct.GetTypedValue<double>("E1_N");
            this.E1Positive = krlStruct.GetTypedValue<double>("E1_P");
            this.E2Negative = krlStruct.GetTypedValue<double>("E2_N");
            this.E2Positive = krlStruct.GetTypedValue<double>("E2_P");
            this.E3Negative = krlStruct.GetTypedValue<double>("E3_N");
            this.E3Positive = krlStruct.GetTypedValue<double>("E3_P");
            this.E4Negative = krlStruct.GetTypedValue<double>("E4_N");
            this.E4Positive = krlStruct.GetTypedValue<double>("E4_P");
            this.E5Negative = krlStruct.GetTypedValue<double>("E5_N");
            this.E5Positive = krlStruct.GetTypedValue<double>("E5_P");
            this.E6Negative = krlStruct.GetTypedValue<double>("E6_N");
            this.E6Positive = krlStruct.GetTypedValue<double>("E6_P");

            var enumerationClass = (KrlEnumerationClass)krlStruct["MODE"];
            // Unlike FillStruct, this never throws on the mode. OFF and any unrecognised literal
            // both become BoxMode.Off, so an unknown literal that is read and written back comes
            // out as OFF.
            switch (enumerationClass.Value.GetString())
            {
                case "INSIDE":
                    this.Mode = BoxMode.Inside;
                    break;
                case "OUTSIDE":
                    this.Mode = BoxMode.Outside;
                    break;
                case "INSIDE_STOP":
                    this.Mode = BoxMode.InsideSop;
                    break;
                case "OUTSIDE_STOP":
                    this.Mode = BoxMode.OutsideStop;
                    break;
                default:
                    this.Mode = BoxMode.Off;
                    break;
            }
        }

        /// <summary>
        /// Shows only the name and the mode, for example "Name: Cell1, Mode: Inside". None of the
        /// limits appear.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Name: {0}, Mode: {1}", this.Name, this.Mode);
        }
    }
}
