/*
 * Builds the IO channels of a generic EtherCAT device DTM from the input and output variables of
 * its loaded ENI process image. Every existing IO channel is deleted first, then inputs and
 * outputs are added in that order. Each variable becomes one channel, or one channel per element
 * for an "ARRAY [" type. Output offsets are shifted by 12368 bits. Data type names are turned into
 * iecDataType by case-insensitive enum parsing, and variables whose type cannot be resolved are
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.Eni;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCatEniChannelParameterSchema;
using Variable = BelneVel.Dtms.Common.Xml.Eni.Variable;
using System.Globalization;

namespace BelneVel.Dtms.EtherCatEni
{
    internal static class Extensions
    {
        internal static void CreateIoChannels(this GenericEtherCatEniDeviceDtm dtm)
        {
            // Deleting first means that reloading an ENI replaces the channels instead of adding
            // duplicates.
            dtm.Channels.DeleteAllIoChannels();
            dtm.CreateIoChannels(dtm.DeviceInformation.Config.ProcessImage.Inputs.Variables, signalType.input);
            dtm.CreateIoChannels(dtm.DeviceInformation.Config.ProcessImage.Outputs.Variables, signalType.output);
            dtm.ResumeNotifications();
        }

        private static void CreateIoChannels(this GenericEtherCatEniDeviceDtm dtm, List<Variable> variables, signalType signalType)
        {
            foreach (var variable in variables)
            {
                // Limit of number of process image variables that are visible in WorkVisual is 12.368 bits.
                if ( variable.BitOffs + variable.BitSize < 12368 ) 
                {
                    // This is a copy of the offset, so the output shift and the array stepping
                    // below do not change the ENI variable.
                    int bitOffs = variable.BitOffs;

                    // The process image of EtherCAT is an aggregation of input and output variables,
                    // since they are both accessed from the controller. Visible variables increase with
                    // variable separation, and are limited to 12.368. Before this number is reached, we
                    // add 12.368 in order too separate the input from the output variables which allows
                    // for image variables distribution.
                    // 
                    // EtherCAT inputs: 0 - 12.367 bits
                    // EtherCAT outputs: from 12.368 bits
                    if (signalType == signalType.output)
                    {
                        // For example, an output variable at BitOffs 16 gets a channel at bit
                        // 12384.
                        bitOffs += 12368;
                    }

                    // An exception thrown anywhere in this block, such as a bad range, is
                    // swallowed, and processing goes on with the next variable. Array channels
                    // already created for the failing variable are kept.
                    try
                    {
                        if (variable.DataType.StartsWith("ARRAY ["))
                        {
                            //ARRAY of variable
                            string[] tokens = variable.DataType.Split(' ');
                            // A type such as "ARRAY [0..3] OF INT" splits on spaces into "ARRAY",
                            // "[0..3]", "OF" and "INT". Any other token count skips the variable.
                            if (tokens.Length != 4)
                            {
                                continue;
                            }
                            var dataType = tokens[3].GetIecDataType();
                            if (dataType == 0)
                            {
                                continue;
                            }
                            // The brackets are stripped to "0..3", and splitting on '.' gives "0",
                            // "" and "3", so index 0 is the lower bound and index 2 the upper.
                            string range = tokens[1].Substring(1, tokens[1].Length - 2);
                            int min = int.Parse(range.Split('.')[0], CultureInfo.InvariantCulture);
                            int max = int.Parse(range.Split('.')[2], CultureInfo.InvariantCulture);

                            // The element width is the total width divided by the element count,
                            // using integer division. For example, BitSize 64 over [0..3] gives
                            // 16, so the channels name[0] to name[3] sit at offsets +0, +16, +32
                            // and +48.
                            int bitSize = variable.BitSize / ((max - min) + 1);

                            for (int i = min; i <= max; i++)
                            {
                                dtm.CreateIoChannel(string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", variable.Name, i), signalType, dataType, bitOffs, bitSize);
                                bitOffs += bitSize;
                            }
                        }
                        else
                        {
                            //single variable
                            var dataType = variable.DataType.GetIecDataType();
                            if (dataType == 0)
                            {
                                continue;
                            }

                            dtm.CreateIoChannel(variable.Name, signalType, dataType, bitOffs, variable.BitSize);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        private static void CreateIoChannel(this GenericEtherCatEniDeviceDtm dtm, string name, signalType signalType, iecDataType dataType, int bitOffset, Int32 bitSize)
        {
            EtherCatEniIOChannel channel = (EtherCatEniIOChannel)dtm.Channels.CreateChannel(typeof(EtherCatEniIOChannel), name);
            // Every channel gets the same fixed vendor string, and the offset and size are cast to
            // uint.
            channel.Initialize("Example Vendor Ltd", name, signalType, dataType, (uint)bitOffset, (uint)bitSize);
        }

        private static iecDataType GetIecDataType(this string dataType)
        {
            try
            {
                // Matching ignores case. An unknown name throws inside Enum.Parse and comes back
                // as default(iecDataType), which the callers treat as "skip".
                return (iecDataType)Enum.Parse(typeof(iecDataType), dataType, true);
            }
            catch 
            {
                return default(iecDataType);
            }            
        }
    }
}
