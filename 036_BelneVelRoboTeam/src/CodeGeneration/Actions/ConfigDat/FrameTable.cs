/*
 * Gives access to the four parallel arrays of one frame table in $config.dat and writes the cell's
 * frames into them. Bases and Tools choose the variable prefix and the link variable. Exists must
 * be true before Write is called, because Write indexes all four arrays at the same 1-based entry.
 * Write first clears the entries of frames that lost their reference, then writes the remaining
 * frames and gives new frames a free entry.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.KrlDataTypesExtensions;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.ConfigDat
{
    /// <summary>
    /// One tool or base table of $config.dat: DATA (frames), NAME, TYPE and the MACHINE_*_DAT
    /// links (MACH_DEF_INDEX, PARENT, GEOMETRY).
    /// </summary>
    internal class FrameTable
    {
        internal const string FrameType = "BASE";

        private FrameTable(VariableProvider configDat, string prefix, string linkName)
        {
            var module = configDat.Module;
            // Exists later checks that all four of these lookups returned a value.
            Data = module.GetVariable<KrlArrayClass<KrlFrameClass>>(prefix + "_DATA");
            Names = module.GetVariable<KrlCharArrayClass>(prefix + "_NAME");
            Types = module.GetVariable<KrlArrayClass<KrlEnumerationClass>>(prefix + "_TYPE");
            Links = module.GetVariable<KrlArrayClass<KrlStructClass>>(linkName);
        }

        internal KrlArrayClass<KrlFrameClass> Data { get; private set; }

        internal KrlCharArrayClass Names { get; private set; }

        internal KrlArrayClass<KrlEnumerationClass> Types { get; private set; }

        internal KrlArrayClass<KrlStructClass> Links { get; private set; }

        internal bool Exists
        {
            get { return Data != null && Names != null && Types != null && Links != null; }
        }

        internal static FrameTable Bases(VariableProvider configDat)
        {
            return new FrameTable(configDat, "BASE", "MACHINE_FRAME_DAT");
        }

        internal static FrameTable Tools(VariableProvider configDat)
        {
            return new FrameTable(configDat, "TOOL", "MACHINE_TOOL_DAT");
        }

        /// <summary>
        /// Writes each frame that still exists in the cell into its entry (a new one into the
        /// first unused entry) and empties the entries of frames no longer there.
        /// </summary>
        internal void Write(IList<TeamFrame> frames)
        {
            // Snapshots the matches with ToList so frames can be removed from the list during the
            // loop. Only frames that already own an entry are cleared; unreferenced frames with
            // Index 0 stay in the list.
            foreach (var frame in frames.Where(entry => entry.Reference == null && entry.Index > 0).ToList())
            {
                Clear(frame.Index);
                frames.Remove(frame);
            }
            foreach (var frame in frames)
            {
                if (frame.Index == 0)
                {
                    // Treats Index 0 as a frame that has no entry yet.
                    frame.Index = FirstFreeIndex(frames);
                    if (frame.Index == 0)
                    {
                        // Leaves the frame at Index 0 and skips writing it when the table is full.
                        continue;
                    }
                }
                Data[frame.Index].SetByFrame(frame.Offset);
                Names.SetString(frame.Name ?? string.Empty, frame.Index);
                // Writes FrameType into every entry, also in the tool table.
                Types[frame.Index].SetValue(FrameType);
                // Sets only the GEOMETRY field of the link struct; a null Id is written as an
                // empty string.
                Links[frame.Index].SetValue("GEOMETRY", frame.Id ?? string.Empty);
            }
        }

        private void Clear(int index)
        {
            Data[index].SetByFrame(BelneVel.Atoms.Kinematic.Frame.Zero);
            Names.SetString(string.Empty, index);
            Types[index].SetValue("NONE");
            Links[index].Reset();
        }

        private int FirstFreeIndex(IList<TeamFrame> frames)
        {
            // Searches from the last entry down to 1, so new frames fill the table from its end:
            // with 16 entries all free, the first new frame gets 16.
            for (int i = Data.Length; i >= 1; i--)
            {
                // Counts an entry as free when its name is blank and no frame in the list claims
                // its index. This also covers indexes handed to frames earlier in the same Write.
                if (Names.GetString(i).Trim().Length == 0 && frames.All(frame => frame.Index != i))
                {
                    return i;
                }
            }
            return 0;
        }
    }
}
