/*
 * Turns the tool and base tables of a config data source, plus optional per-tool LDC data from a
 * custom data source, into a Controller intermediate model of Tool, Base and leftover FrameObject
 * entries. BuildModel pulls entries lazily from ReadTools and then ReadBases and sorts each entry
 * into a list by its runtime type. Both tables use a type string to swap roles: a tool-table entry
 * typed "TCP" becomes a workpiece Base, and a base-table entry typed "TCP" becomes an external
 * Tool. Entries typed "NONE" that still hold a frame, load or name survive as plain FrameObjects,
 * while fully empty ones and unknown types are dropped. Parent machines are resolved per index
 * through the config's machine tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.ToolBaseManagement.FileHandling.ConfigDat;
using BelneVel.ToolBaseManagement.FileHandling.CustomDat;
using BelneVel.ToolBaseManagement.FileHandling.IntermediateModel;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.ToolBaseManagement.BackToModel
{
    /// <summary>
    /// Holds no state; every method reads only from the data sources passed in, so one instance can
    /// be reused across builds.
    /// </summary>
    public class IntermediateModelBuilder
    {
        #region Public methods

        /// <summary>
        /// Combines both tables into one Controller; because the readers use yield, config reads
        /// happen here while the loops enumerate them.
        /// </summary>
        public Controller BuildModel(IConfigDat configDat, ICustomDat customData)
        {
            Controller result = new Controller();

            // Tool-table pass: "BASE" entries arrive as Tool, "TCP" entries arrive as Base, and
            // "NONE" entries with leftover data arrive as plain FrameObject.
            foreach (FrameObject tool in ReadTools(configDat, customData))
            {
                // add valid tools    
                if (tool is Tool)
                {
                    result.Tools.Add(tool as Tool);
                }
                // add valid external tools, which are living under base.
                else if (tool is Base)
                {
                    result.Bases.Add(tool as Base);
                }
                // add not valid objects
                else
                {
                    // Anything that is neither Tool nor Base, which from ReadTools means a "NONE"
                    // entry still carrying a frame, load or name, is kept aside as a tool zombie.
                    result.ToolZombies.Add(tool);
                }
            }

            // Base-table pass: the roles are mirrored, so a "TCP" base entry comes back as an
            // external Tool and joins the same Tools list.
            foreach (FrameObject frameObject in ReadBases(configDat))
            {
                // add valid tools defined by base type.    
                if (frameObject is Tool)
                {
                    result.Tools.Add(frameObject as Tool);
                }
                // add valid bases
                else if (frameObject is Base)
                {
                    result.Bases.Add(frameObject as Base);
                }
                // add not valid objects
                else
                {
                    // Zombies from this pass are "NONE" base entries with a non-zero frame or a
                    // non-empty name.
                    result.BaseZombies.Add(frameObject);
                }
            }

            // Order bases and tools
            // Otherwise bases and tools will not be stored by their defined order
            result.Tools = result.Tools.OrderBy(t => t.Index).ToList();
            // Indices from the two tables overlap, so a sorted list can hold equal indices;
            // OrderBy is stable, so for tool 3 from the tool table and TCP base 3 from the base
            // table, the tool-table entry stays first.
            result.Bases = result.Bases.OrderBy(t => t.Index).ToList();

            return result;
        }

        /// <summary>
        /// Maps each tool number that ToolExist accepts to its LDC data, so the keys match the tool
        /// numbers ReadTools turns into objects.
        /// </summary>
        public Dictionary<int, LdcReaction> ReadToolsLdcs(IConfigDat configDat, ICustomDat customDat)
        {
            Dictionary<int, LdcReaction> result = new Dictionary<int, LdcReaction>();
            // Tool numbers are 1-based and include GetToolsSize itself, matching ReadTools.
            for (int toolNumber = 1; toolNumber <= configDat.GetToolsSize(); ++toolNumber)
            {
                if (ToolExist(configDat, toolNumber))
                {
                    result[toolNumber] = customDat.GetLdcData(toolNumber);
                }
            }
            return result;
        }

        internal static Machine GetMachineByBaseIndex(IConfigDat configDat, int baseIndex)
        {
            // The base's machine reference is an index into the machine definitions, with 0
            // meaning no parent machine.
            int machineIndex = configDat.GetMachineFrameDat(baseIndex);

            // If robot is not parent machine
            if (machineIndex == 0)
            {
                return null;
            }

            // Read machine kinematic by index
            Machine machineDef = configDat.GetMachineDef(machineIndex);

            // Ignore robot as parent machine
            // Can't write correct robot frame to customdat, because the index does not exist (machine index = 0 -> 1)
            if (machineDef != null && machineDef.MechType == MechType.ROBOT && machineDef.KoopKrcIndex == 1)
            {
                return null;
            }

            return machineDef;
        }

        /// <summary>
        /// Unlike the base variant, this returns whatever definition GetMachineDef gives, including
        /// a robot with KoopKrcIndex 1.
        /// </summary>
        internal static Machine GetMachineByToolIndex(IConfigDat configDat, int toolIndex)
        {
            int machineIndex = configDat.GetMachineToolDat(toolIndex);

            // If robot is not parent machine
            if (machineIndex == 0)
            {
                return null;
            }

            // Index 0 never reaches GetMachineDef; any other index is passed through unchecked.
            return configDat.GetMachineDef(machineIndex);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Lazily yields at most one object per base number from 1 to GetBasesSize; base types
        /// other than "BASE", "TCP" or "NONE" yield nothing.
        /// </summary>
        internal IEnumerable<FrameObject> ReadBases(IConfigDat configDat)
        {
            for (int baseNumber = 1; baseNumber <= configDat.GetBasesSize(); ++baseNumber)
            {
                Frame baseFrame = configDat.GetBaseData(baseNumber);
                string baseType = configDat.GetBaseType(baseNumber);

                // The name is trimmed before use, so a name of only spaces counts as empty in the
                // "NONE" check below.
                string baseName = configDat.GetBaseName(baseNumber).Trim();
                // The three type checks are separate ifs, but a type string can equal only one of
                // the literals, so at most one object is yielded per base.
                if (baseType.Equals("BASE", StringComparison.InvariantCultureIgnoreCase))
                {
                    Base value = new Base()
                    {
                        Index = baseNumber,
                        Name = baseName,
                        Frame = baseFrame,
                        ParentMachine = GetMachineByBaseIndex(configDat, baseNumber),
                        ObjectIdentifier = configDat.GetBaseIdentifier(baseNumber)
                    };

                    yield return value;
                }

                // Write TCP to intermediate model, they live under a robot/machine.
                if (baseType.Equals("TCP", StringComparison.InvariantCultureIgnoreCase))
                {
                    string toolName = configDat.GetBaseName(baseNumber).Trim();
                    // Base-table entries carry no load data of their own, so the external tool
                    // gets LoadData.Empty and no LDC, load name or load mode.
                    Tool tool = new Tool()
                    {
                        Index = baseNumber,
                        Name = toolName,
                        Frame = configDat.GetBaseData(baseNumber),
                        ParentMachine = GetMachineByBaseIndex(configDat, baseNumber),
                        LoadData = LoadData.Empty,
                        IsExternalTool = true,
                        ObjectIdentifier = configDat.GetBaseIdentifier(baseNumber)
                    };

                    yield return tool;
                }

                if (baseType.Equals("NONE", StringComparison.InvariantCultureIgnoreCase))
                {
                    // An empty "NONE" slot (zero frame and blank name) is skipped; for example a
                    // name of "   " trims to "" and with Frame.Zero yields nothing.
                    if (baseFrame != Frame.Zero || !String.IsNullOrEmpty(baseName))
                    {
                        FrameObject frameObject = new FrameObject()
                        {
                            Index = baseNumber,
                            Name = baseName,
                            Frame = baseFrame,
                            LoadData = LoadData.Empty,
                            ParentMachine = GetMachineByBaseIndex(configDat, baseNumber),
                            ObjectIdentifier = configDat.GetBaseIdentifier(baseNumber)
                        };

                        yield return frameObject;
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields at most one object per tool number; each entry reads its type, frame, load
        /// and LDC data up front, before branching on the type.
        /// </summary>
        internal IEnumerable<FrameObject> ReadTools(IConfigDat configDat, ICustomDat customDat)
        {
            for (int toolNumber = 1; toolNumber <= configDat.GetToolsSize(); ++toolNumber)
            {
                string toolType = configDat.GetToolType(toolNumber);
                Frame toolFrame = configDat.GetToolData(toolNumber);
                LoadData loadData = configDat.GetToolLoadData(toolNumber);
                // Without custom data every produced object gets LdcReaction.Empty rather than
                // failing.
                LdcReaction ldcReaction = customDat != null ? customDat.GetLdcData(toolNumber) : LdcReaction.Empty;

                string toolName = configDat.GetToolName(toolNumber).Trim();
                if (toolType.Equals("BASE", StringComparison.InvariantCultureIgnoreCase))
                {
                    Tool tool = new Tool()
                    {
                        Index = toolNumber,
                        Name = toolName,
                        Frame = toolFrame,
                        LoadData = loadData,
                        LdcData = ldcReaction,
                        LoadName = configDat.GetToolLoadName(toolNumber),
                        LoadMode = configDat.GetToolLoadMode(toolNumber),
                        LoadResult = configDat.GetToolLoadResult(toolNumber),
                        ParentMachine = GetMachineByToolIndex(configDat, toolNumber),
                        ObjectIdentifier = configDat.GetToolIdentifier(toolNumber)
                    };

                    yield return tool;
                }

                else if (toolType.Equals("TCP", StringComparison.InvariantCultureIgnoreCase))
                {
                    string baseName = configDat.GetToolName(toolNumber);
                    // A tool-table "TCP" entry is modelled as a workpiece Base that keeps the
                    // tool's load and LDC data.
                    Base _base = new Base()
                    {
                        Index = toolNumber,
                        Name = baseName,
                        IsWorkPiece = true,
                        Frame = toolFrame,
                        LoadData = loadData,
                        LdcData = ldcReaction,
                        LoadName = configDat.GetToolLoadName(toolNumber),
                        LoadMode = configDat.GetToolLoadMode(toolNumber),
                        LoadResult = configDat.GetToolLoadResult(toolNumber),
                        ParentMachine = GetMachineByToolIndex(configDat, toolNumber),
                        ObjectIdentifier = configDat.GetToolIdentifier(toolNumber)
                    };

                    yield return _base;
                }

                else if (toolType.Equals("NONE", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A "NONE" entry is kept if any one of load, frame or trimmed name is set; for
                    // example an unnamed entry with a zero frame but a non-empty load still
                    // becomes a FrameObject.
                    if (loadData != LoadData.Empty ||
                        toolFrame != Frame.Zero ||
                        !string.IsNullOrEmpty(toolName))
                    {
                        FrameObject frameObject = new FrameObject()
                        {
                            Index = toolNumber,
                            Name = toolName,
                            Frame = toolFrame,
                            LoadData = loadData,
                            LdcData = ldcReaction,
                            ParentMachine = GetMachineByToolIndex(configDat, toolNumber),
                            ObjectIdentifier = configDat.GetToolIdentifier(toolNumber)
                        };

                        yield return frameObject;
                    }
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Applies the same acceptance rules as ReadTools without building objects: "BASE" and
        /// "TCP" always count, while "NONE" counts only with a load, a frame or a name.
        /// </summary>
        private bool ToolExist(IConfigDat configDat, int toolNumber)
        {
            string toolType = configDat.GetToolType(toolNumber);
            Frame toolFrame = configDat.GetToolData(toolNumber);
            LoadData loadData = configDat.GetToolLoadData(toolNumber);
            
            string toolName = configDat.GetToolName(toolNumber).Trim();
            if (toolType.Equals("BASE", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            
            if (toolType.Equals("TCP", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            if (toolType.Equals("NONE", StringComparison.InvariantCultureIgnoreCase))
            {
                if (loadData != LoadData.Empty ||
                    toolFrame != Frame.Zero ||
                    !string.IsNullOrEmpty(toolName))
                {
                    return true;
                }
            }

            // Empty "NONE" entries and any other type string count as missing, so ReadToolsLdcs
            // leaves them out.
            return false;
        }
    }
}
