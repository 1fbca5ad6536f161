/*
 * Reads the settings of one base, picked by its index, out of the configuration text passed to the
 * constructor. Each public property is parsed with a regular expression the first time it is read
 * and then cached in its backing field. Y is read from MACHINE_FRAME_DAT; CoopKrcIndex, Flange and
 * KinematicMachine then take fields from the MACHINE_DEF entry that Y points to. Controller reads
 * a second file from the controller that owns the view model's external file, and KinematicMachine
 * reads a third file from the controller that Controller names, so one property read can trigger
 * several parses and file reads.
 */
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using System.Text.RegularExpressions;

namespace BelneVel.RuntimeTools.ConfigDatViewer
{
    /// <summary>
    /// 包含基底座標的每個變數
    /// </summary>
    public class Base
    {
        /// <summary>
        /// Full configuration text that every regex in this class is matched against.
        /// </summary>
        private readonly string configDat;

        /// <summary>
        /// Number spliced into each pattern, for example 3 gives "BASE_DATA\[3\]\=".
        /// </summary>
        private readonly int index;

        private readonly ConfigDatViewerViewModel configDatViewerViewModel;

        /// <summary>
        /// The caches below are null (or have no value) until their property is first read. A
        /// failed match stores an empty string, so it is cached and never retried.
        /// </summary>
        private string name;

        private string offset;

        private string type;

        private int? y;

        private int? coopKrcIndex;

        private string customDat;

        private string machineDat;

        private string controller;

        private string controllerType;

        private Regex machineDefRegex;

        private string flange;

        private string kinematicMachine;

        /// <summary>
        /// Gets the index
        /// </summary>
        public int Index
        {
            get
            {
                return this.index;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configDat">configDat content</param>
        /// <param name="index">index</param>
        /// <param name="configDatViewerViewModel">view model for initial atom service</param>
        public Base(string configDat, int index, ConfigDatViewerViewModel configDatViewerViewModel)
        {
            this.configDat = configDat;
            this.index = index;
            this.configDatViewerViewModel = configDatViewerViewModel;
        }

        /// <summary>
        /// 取得基底座標名稱
        /// </summary>
        public string Name
        {
            get
            {
                if (this.name == null)
                {
                    // Group 2 captures greedily up to the last quote on the same line, because '.'
                    // does not match a newline.
                    Regex regex = new Regex("(BASE_NAME\\[" + this.Index + "\\,\\]\\=\\\")(.*)(\\\")");
                    this.name = regex.Match(this.configDat).Groups[2].Value;
                }

                return this.name;
            }
        }

        /// <summary>
        /// 基底座標 offset
        /// </summary>
        public string Offset
        {
            get
            {
                if (this.offset == null)
                {
                    Regex regex = new Regex("(BASE_DATA\\[" + this.Index + "\\]\\=)(\\{.*\\})");
                    // The braces are kept in the result, and the match runs from the first '{' to
                    // the last '}' on that line.
                    this.offset = regex.Match(this.configDat).Groups[2].Value;
                }

                return this.offset;
            }
        }

        /// <summary>
        /// 基底座標 type
        /// </summary>
        public string Type
        {
            get
            {
                if (this.type == null)
                {
                    Regex regex = new Regex("(BASE_TYPE\\[" + this.Index + "\\]\\=)(#\\w*)");
                    // The captured value keeps its leading '#'.
                    this.type = regex.Match(this.configDat).Groups[2].Value;
                }

                return this.type;
            }
        }

        /// <summary>
        /// Gets the YInformation
        /// </summary>
        public int Y
        {
            get
            {
                if (!this.y.HasValue)
                {
                    Regex regex = new Regex("(MACHINE_FRAME_DAT\\[" + this.Index + "\\]\\={MACH_DEF_INDEX )(\\d+)");
                    // Unlike the string properties, a missing entry makes int.Parse throw on the
                    // empty group. y then stays unset, so the parse is tried again on each read.
                    this.y = int.Parse(regex.Match(this.configDat).Groups[2].Value);
                }

                return this.y.Value;
            }
        }

        /// <summary>
        /// Gets the CoopKrcIndex
        /// </summary>
        public int CoopKrcIndex
        {
            get
            {
                if (!this.coopKrcIndex.HasValue)
                {
                    // A zero Y means there is no MACHINE_DEF entry to consult, so the index is set
                    // to 0 without running MachineDefRegex.
                    if (Y == 0)
                    {
                        coopKrcIndex = 0;
                    }
                    else
                    {
                        // Group 4 holds the digits after COOP_KRC_INDEX.
                        coopKrcIndex = int.Parse(MachineDefRegex.Match(this.configDat).Groups[4].Value);
                    }
                }

                return this.coopKrcIndex.Value;
            }
        }

        private string CustomDat
        {
            get
            {
                if (this.customDat == null)
                {
                    // Throws InvalidCastException if the external file's parent is not an
                    // IDeviceController.
                    IDeviceController controller = (IDeviceController)this.configDatViewerViewModel.ExternalFile.Parent;
                    this.customDat = Helper.ReadFile(controller, "KRC:\\STEU\\Mada\\$custom.dat");
                }

                return this.customDat;
            }
        }

        private string MachineDat
        {
            get
            {
                if (this.machineDat == null)
                {
                    // The controller is looked up by the name in Controller, so this reads its
                    // CoopKrcIndex, Y and CustomDat chain first.
                    this.machineDat = Helper.ReadFile(
                        Helper.GetControllerByName(this.configDatViewerViewModel.ConfigDatViewerComponent.AtomsServices, this.Controller),
                        "KRC:\\R1\\Mada\\$machine.dat");
                }

                return this.machineDat;
            }
        }

        /// <summary>
        /// 取得指向controller
        /// </summary>
        public string Controller
        {
            get
            {
                if (this.controller == null)
                {
                    // When the index is 0, the custom file is never read.
                    if (this.CoopKrcIndex == 0)
                    {
                        this.controller = string.Empty;
                    }
                    else
                    {
                        // With CoopKrcIndex 2 this matches the "$COOP_KRC[2]={IP_ADDR[]
                        // "...",NAME[] "..."}" entry. Group 2 is the NAME value.
                        Regex customRegex = new Regex("(\\$COOP_KRC\\[" + this.CoopKrcIndex + "\\]=\\{IP_ADDR\\[\\] \\\".+\\\"\\,NAME\\[\\] \\\")(.*)(\\\"\\})");
                        this.controller = customRegex.Match(this.CustomDat).Groups[2].Value;
                    }
                }

                return this.controller;
            }
        }

        /// <summary>
        /// Gets the controller type
        /// </summary>
        public string ControllerType
        {
            get
            {
                if (this.controllerType == null)
                {
                    // For example, 1 maps to "local", while 2 or any higher or negative value maps
                    // to "KIR".
                    switch (this.CoopKrcIndex)
                    {
                        case 0:
                            controllerType = string.Empty;
                            break;
                        case 1:
                            controllerType = "local";
                            break;
                        default:
                            controllerType = "KIR";
                            break;
                    }
                }

                return this.controllerType;
            }
        }

        private Regex MachineDefRegex
        {
            get
            {
                if (this.machineDefRegex == null)
                {
                    // Built once for the current Y. The odd-numbered groups capture NAME (2),
                    // COOP_KRC_INDEX (4), PARENT (6), the braced ROOT value (8), MECH_TYPE with
                    // its '#' (10) and GEOMETRY (12); the other groups match the literal text
                    // between them.
                    this.machineDefRegex = new Regex(
                        "(MACHINE_DEF\\[" + this.Y + "\\]\\=\\{NAME\\[\\] \\\")(.*)(\\\"\\,COOP_KRC_INDEX )(\\d+)(\\,PARENT\\[\\] \")(.+)(\\\"\\,ROOT )(\\{.*\\})(\\,MECH_TYPE )(#.*)(\\,GEOMETRY\\[\\] \\\")(.+)(\\\"\\})");
                }

                return this.machineDefRegex;
            }
        }

        /// <summary>
        /// Gets the flange
        /// </summary>
        public string Flange
        {
            get
            {
                if (this.flange == null)
                {
                    if (this.Y == 0)
                    {
                        this.flange = string.Empty;
                    }
                    else
                    {
                        // Group 8 is the braced ROOT value of the MACHINE_DEF entry.
                        this.flange = this.MachineDefRegex.Match(this.configDat).Groups[8].Value;
                    }
                }

                return this.flange;
            }
        }

        /// <summary>
        /// Gets the kinematic machine
        /// </summary>
        public string KinematicMachine
        {
            get
            {
                if (this.kinematicMachine == null)
                {
                    if (this.Y == 0)
                    {
                        this.kinematicMachine = string.Empty;
                    }
                    else
                    {
                        // Starts as the MECH_TYPE value, group 10, including its leading '#'.
                        this.kinematicMachine = this.MachineDefRegex.Match(this.configDat).Groups[10].Value;

                        // The pattern's "\\" escapes the first character of the mechanism type,
                        // normally its '#'. Group 2 captures the ET token that precedes that type
                        // in the $EX_KIN declaration.
                        Regex machineRegex = new Regex("(DECL EX_KIN \\$EX_KIN=\\{.*)(ET\\d)( \\" + this.kinematicMachine + ")");
                        GroupCollection machineDefCollection = machineRegex.Match(this.MachineDat).Groups;
                        if (machineDefCollection.Count >= 3)
                        {
                            // For example, if group 2 is "ET1", this reads the quoted value of
                            // "$ET1_NAME[]=" and appends it as " (name)" to the mechanism type.
                            Regex nameRegex = new Regex("(\\$" + machineDefCollection[2].Value + "_NAME\\[\\]=\\\")(.+)(\\\")");
                            this.kinematicMachine = this.kinematicMachine + " (" + nameRegex.Match(this.MachineDat).Groups[2].Value + ")";
                        }
                    }
                }

                return this.kinematicMachine;
            }
        }
    }
}
