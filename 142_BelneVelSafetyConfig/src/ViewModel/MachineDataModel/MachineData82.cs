/*
 * Builds the machine-data view for one device type from the parameter description of its parent
 * device. InitializeFromParameter wraps each parameter in a typed value object chosen by its
 * parameter class and keeps named references to seven specific parameters. It then collects the
 * per-axis type, id and coupling values, walking axis numbers upward from 1. If any expected
 * parameter is missing it throws SafetyConfigException. Otherwise it builds the display list and
 * the set of editable Ids, then sets the overwrite flags. RefreshAllowedOverwrites can be called
 * again later to recompute those flags from that set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel
{
    internal sealed class MachineData82 : MachineDataBase
    {
        internal MachineData82(ISafetyConfigBaseVM viewModel)
            : base(viewModel, null, new MadaParameter82())
        {
        }

        [ExcludeFromAutomaticTest]
        public override void RefreshAllowedOverwrites(bool forceAllPossible)
        {
            foreach (MachineDataDisplayValue machineDataDisplayValue in displayValuesList)
            {
                // An entry can be overwritten only if it has metadata access and either
                // forceAllPossible is set or its Id is in editableMadaValues.
                // InitializeFromParameter fills that set before it first calls this method.
                machineDataDisplayValue.AllowOverwrite = machineDataDisplayValue.MetaDataAccess != null && (forceAllPossible || editableMadaValues.Contains(machineDataDisplayValue.Id));
            }

            // Refreshes the collection view so bound controls re-read the changed AllowOverwrite
            // flags.
            this.DisplayValues.Refresh();
        }

        internal override ISafetyMachineData InitializeFromParameter(ICommonSafetyData commonData, IParameterAccess parameterAccess, ISafetyConfigData metadataAccess)
        {
            if (parameterAccess == null)
            {
                throw new ArgumentNullException("parameterAccess");
            }

            if (metadataAccess == null)
            {
                throw new ArgumentNullException("metadataAccess");
            }

            var ci = CultureInfo.InvariantCulture;

            // The parameters come from the machine-data group of the parent device's description,
            // not from parameterAccess itself.
            var machineDataParameters = GetMachineDataGroup(parameterAccess.ParentDevice.Description).Parameters;

            // Counts the named parameters found. There are seven: A4Fix, A5Link, ExKinEt1, Et1Ax1,
            // Et1Ax2, Et1Ax3 and ExAxNum. The count is checked after the axis scan.
            int matchedCountcheck = 0;

            List<IValueData> parameterList = new List<IValueData>();

            foreach (var t in machineDataParameters)
            {
                // Parameters whose class matches none of these four branches get no value object
                // and appear nowhere later.
                if (t is ParameterDoubleRange)
                {
                    parameterList.Add(new DoubleValueData(this, t.Id));
                    continue;
                }
                
                if (t is ParameterEnum)
                {
                    var temp = new EnumValueData(this, t.Id);
                    parameterList.Add(temp);

                    // Each continue inside the switch moves on to the next parameter. Enum
                    // parameters with other Ids stay only in parameterList.
                    switch (t.Id)
                    {
                        case("MADA\\DefA4Fix"):
                            {
                                this.A4Fix = temp;
                                matchedCountcheck++;
                                continue;
                            }
                        case("MADA\\DefA5Link"):
                            {
                                this.A5Link = temp;
                                matchedCountcheck++;
                                continue;
                            }
                        case "MADA\\ExKin":
                             {
                                 this.ExKinEt1 = temp;
                                 matchedCountcheck++;
                                 continue;
                             }
                        case "MADA\\ET_ETAx1":
                            {
                                 this.Et1Ax1 = temp;
                                 matchedCountcheck++;
                                 continue;
                            }
                         case "MADA\\ET_ETAx2":
                             {
                                 this.Et1Ax2 = temp;
                                 matchedCountcheck++;
                                 continue;
                             }
                         case "MADA\\ET_ETAx3":
                             {
                                 this.Et1Ax3 = temp;
                                 matchedCountcheck++;
                                 continue;
                             }
                    }
                }
                else if (t is ParameterURange)
                {
                    var temp = new UIntValueData(this, t.Id);
                    parameterList.Add(temp);
                    if (t.Id == "MADA\\ExAxNum")
                    {
                        this.ExAxNum = temp;
                        matchedCountcheck++;
                        continue;
                    }
                }
                else if (t is ParameterSRange)
                {
                    // Signed-range parameters are wrapped but never held in a named property.
                    parameterList.Add(new IntValueData(this, t.Id));
                }
            }

            // allParamValues holds every wrapped value, in the order of the description group.
            this.allParamValues = parameterList.AsReadOnly();


            // Axis-specific machine data
            int j = 0;

            List<IEnumValueData> typeList = new List<IEnumValueData>();
            List<IEnumValueData> couplingList = new List<IEnumValueData>();
            List<IUIntValueData> idList = new List<IUIntValueData>();

            // Probes for the next axis number before incrementing. If Axis1 to Axis3 exist, j
            // becomes 1, 2 and 3, and the loop stops when Axis4_AxisType is not found. A gap in
            // the numbering ends the scan early.
            while (parameterAccess.ParentDevice.Description.GetParameterById(string.Format(ci, "MADA\\Axis{0}_AxisType", j + 1)) != null)
            {
                j++;
                int matchAxisClassPar = 0;
                string type = string.Format(ci, "MADA\\Axis{0}_AxisType", j);
                string id = string.Format(ci, "MADA\\Axis{0}_AxisId", j);
                string couple = string.Format(ci, "MADA\\Axis{0}_Coupling", j);

                // The search runs over wrapped values, so AxisType and Coupling must be enum
                // parameters and AxisId an unsigned-range parameter, or the match fails.
                foreach (var t in parameterList)
                {
                    if (t is EnumValueData && ((EnumValueData)t).Id == type)
                    {
                        typeList.Add((EnumValueData)t);
                        matchAxisClassPar++;
                    }
                    else if (t is EnumValueData && ((EnumValueData)t).Id == couple)
                    {
                        couplingList.Add((EnumValueData)t);
                        matchAxisClassPar++;
                    }
                    else if (t is UIntValueData && ((UIntValueData)t).Id == id)
                    {
                        idList.Add((UIntValueData)t);
                        matchAxisClassPar++;
                    }

                    // Stops scanning once all three values for this axis are found.
                    if (matchAxisClassPar == 3)
                    {
                        break;
                    }
                }

                // An axis whose AxisType exists but whose three values are not all wrapped aborts
                // initialization.
                if (matchAxisClassPar != 3)
                {
                    throw new SafetyConfigException("Could not match all axis-specific machine data parameters!");
                }
            }

            // The three lists are parallel by index. Index 0 holds axis 1, index 1 holds axis 2,
            // and so on.
            this.AxisTypes = typeList.AsReadOnly();
            this.AxisIds = idList.AsReadOnly();
            this.AxisCoupling = couplingList.AsReadOnly();

            // A duplicated named Id would also raise the count above 7 and throw here.
            if (matchedCountcheck != 7)
            {
                throw new SafetyConfigException("Could not match all machine data parameters!");
            }

            this.UpdateParameterObject(parameterAccess, metadataAccess, true, true);
            this.displayValuesList = GetDisplayValues(parameterList);
            this.DisplayValues = new System.Windows.Data.ListCollectionView((System.Collections.IList)this.displayValuesList);
            this.editableMadaValues = GetEditableMadaParameters(parameterList);
            // Passing false limits overwrite permission to the Ids in editableMadaValues.
            this.RefreshAllowedOverwrites(false);
            return this;
        }

        protected override IList<MachineDataDisplayValue> GetDisplayValue(IValueData safetyMadaValue)
        {
            // Produces exactly one display entry per value, labelled with the label of the value's
            // original data.
            return new List<MachineDataDisplayValue>
                       {
                           new MachineDataDisplayValue(this, safetyMadaValue, arg => arg.OriginalData.Label, this.GetValue)
                       };
        }

        protected override HashSet<string> GetEditableMadaParameters(IEnumerable<IValueData> safetyMadaValues)
        {
            var editableParameters = new HashSet<string>();

            foreach (IValueData parameterData in safetyMadaValues)
            {
                // Only values that IsAxisRatMot or IsAxisVel recognise can become editable.
                bool isAxRatMot = this.madaParameter.IsAxisRatMot(parameterData.Id);
                bool isAxMaxVel = this.madaParameter.IsAxisVel(parameterData.Id);
                if (isAxRatMot || isAxMaxVel)
                {
                    // The axis number taken from the Id must be greater than 6. An Id for axis 7
                    // is added, while one for axis 6 stays read-only unless forceAllPossible is
                    // used.
                    if (this.madaParameter.GetNumberFromAxisMachineDataId(parameterData.Id) > 6)
                    {
                        editableParameters.Add(parameterData.Id);
                    }
                }
            }

            return editableParameters;
        }
    }
}
