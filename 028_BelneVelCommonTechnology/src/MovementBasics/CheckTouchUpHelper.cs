/*
 * Prepares the controller's jog settings for a touch-up and compares a stored point with the
 * robot's actual position, reading and writing controller variables through the shared
 * MovementBase. CheckAndSetJogData reads the correction flags from a .dat file and then calls, in
 * order, SetBase, SetJointOffset, SetTool, SetLoad when absolute accuracy is not #NONE, and
 * SetIpoMode. SetJogData follows the same sequence, but takes its indices as strings and reads the
 * flags without a file name. SetBase depends on GetActiveBaseString, which turns a base number
 * into a frame expression using MACHINE_FRAME_DAT and MACHINE_DEF. Both entry points catch
 * exceptions from these steps and show them as a message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using BelneVel.Common.ApplicationServices.CodeEdit;

namespace BelneVel.Common.Technology.MovementBasics
{
  public class CheckTouchUpHelper
  {
    /// <summary>
    /// Shared by every method; it supplies the variable access, the editor and module state, the
    /// frame indices, the messages and the resources.
    /// </summary>
    private MovementBase movementBase;

    public CheckTouchUpHelper(MovementBase movementBase)
    {
      this.movementBase = movementBase;
    }

    /// <summary>
    /// Returns true when the stored point's T (turn) or S (status) entry differs from the one in
    /// $POS_ACT. The comparison is an ordinal string comparison, so "6" and "06" count as
    /// different. If either string has no S or T entry, the dictionary indexer throws.
    /// </summary>
    public bool CheckStatusAndTurn(string pointName)
    {
      bool result = false;
      string pointData = this.movementBase.Variables.GetVariable<string>(pointName);

      var pos_act_e6pos = this.movementBase.Variables.GetVariable<string>("$POS_ACT");

      var pointValues = GetE6POSvalues(pointData);
      var actualPositionValues = GetE6POSvalues(pos_act_e6pos);

      // check Status
      if(actualPositionValues["T"] != pointValues["T"])
        result = true;

      // check Turn
      if(actualPositionValues["S"] != pointValues["S"])
        result = true;

      return result;
    }

    public bool CheckAndSetJogData()
    {
      // The point's data lives in the global dat, or in the editor's file with its extension
      // changed, e.g. "Prog.src" becomes "Prog.dat".
      var datPath = movementBase.PointParamData.IsGlobal ? movementBase.GlobalDatPath : Path.ChangeExtension(movementBase.Editor.FileName, "dat");
      string baseCorrection1 = null;
      string baseCorrection2 = null;
      string toolCorrection1 = null;
      string toolCorrection2 = null;

      // A flag that is not initialized in that file counts as false, so its correction frame is
      // left out of the expression.
      if(GetBoolVariable(datPath, "BASE_CORR_ON", false))
        baseCorrection1 = "BASE_CORR";

      if(GetBoolVariable(datPath, "M_BAS_COR_ON", false))
        baseCorrection2 = "M_BASE_CORR";

      if(GetBoolVariable(datPath, "TOOL_CORR_W_ON", false))
        toolCorrection1 = "TOOL_CORR_W";

      if(GetBoolVariable(datPath, "TOOL_CORR_ON", false))
        toolCorrection2 = "TOOL_CORR";

      try
      {
        if(SetBase(movementBase.FrameData.CurrentBaseIndex, baseCorrection1, baseCorrection2) == false)
        {
          return false;
        }

        SetJointOffset(movementBase.FrameData.CurrentBaseIndex);
        SetTool(movementBase.FrameData.CurrentToolIndex, toolCorrection1, toolCorrection2);

        // Load data is only written when absolute accuracy is active. Before that, the line the
        // cursor was on when the program was opened is selected again.
        if(movementBase.Variables.GetVariable<string>(null, "$abs_accur") != "#NONE")
        {
          if(movementBase.Module.IsProgramSelected) movementBase.Module.SelectLine(movementBase.Module.LineCursorWasOnOpening);

          SetLoad(movementBase.FrameData.CurrentToolIndex);
        }

        // #TCP is chosen for an external TCP setup and #BASE otherwise; this runs last, after the
        // frames are written.
        SetIpoMode(movementBase.FrameData.IsExternalTcp ? "#TCP" : "#BASE");
      }
      catch(Exception e)
      {
        movementBase.Messages.ShowMessage("TechHandler#ErrorCouldNotSetJogData", e.Message);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Returns defaultValue when the variable is not initialized in fileName, so an absent flag
    /// cannot throw.
    /// </summary>
    private bool GetBoolVariable(string fileName, string variableName, bool defaultValue)
    {
      if(movementBase.Variables.IsVariableInitialized(fileName, variableName))
      {
        return movementBase.Variables.GetBoolVariable(fileName, variableName);
      }
      else
        return defaultValue;
    }

    private double GetDoubleVariable(string variableName, double defaultValue)
    {
      if(movementBase.Variables.IsVariableInitialized(variableName))
        return movementBase.Variables.GetDoubleVariable(variableName);
      else
        return defaultValue;
    }

    /// <summary>
    /// An index string that converts to -1 or less skips that part: the base and joint offset for
    /// the base index, and the tool and load for the tool index. The tool number also serves as the
    /// load number. The flags are read without an initialization check. If an exception occurs, the
    /// steps that ran before it stay applied and only a message is shown.
    /// </summary>
    public void SetJogData(string toolIndex, string baseIndex, string ipoMode)
    {
      try
      {
        int baseNumber = baseIndex.ConvertTo<int>();
        if(baseNumber > -1)
        {
          string baseCorrection1 = null;
          string baseCorrection2 = null;

          if(movementBase.Variables.GetBoolVariable("BASE_CORR_ON"))
            baseCorrection1 = "BASE_CORR";

          if(movementBase.Variables.GetBoolVariable("M_BAS_COR_ON"))
            baseCorrection2 = "M_BASE_CORR";

          SetBase(baseNumber, baseCorrection1, baseCorrection2);
          SetJointOffset(baseNumber);
        }

        int toolNumber = toolIndex.ConvertTo<int>();
        if(toolNumber > -1)
        {
          string toolCorrection1 = null;
          string toolCorrection2 = null;

          if(movementBase.Variables.GetBoolVariable("TOOL_CORR_W_ON"))
            toolCorrection1 = "TOOL_CORR_W";

          if(movementBase.Variables.GetBoolVariable("TOOL_CORR_ON"))
            toolCorrection2 = "TOOL_CORR";

          SetTool(toolNumber, toolCorrection1, toolCorrection2);
        }
        SetIpoMode(ipoMode);

        if(toolNumber > -1 && movementBase.Variables.GetVariable<string>(null, "$abs_accur") != "#NONE")
        {
          if(movementBase.Module.IsProgramSelected) movementBase.Module.SelectLine(movementBase.Module.LineCursorWasOnOpening);

          SetLoad(toolNumber);
        }
      }
      catch(Exception e)
      {
        movementBase.Messages.ShowMessage("TechHandler#ErrorCouldNotSetJogData", e.Message);
      }
    }

    /// <summary>
    /// Parses an E6POS literal into name/value pairs, e.g. "{E6POS: X 1.5, S 6, T 27}" gives X=1.5,
    /// S=6, T=27. Only the outer braces are trimmed. A repeated name throws ArgumentException, and
    /// an item without a space throws IndexOutOfRangeException.
    /// </summary>
    public static Dictionary<string, string> GetE6POSvalues(string posStr)
    {
      var dict = new Dictionary<string, string>();

      var posVals = posStr.Trim('{', '}').Replace("E6POS: ", string.Empty).Split(',');

      foreach(var item in posVals)
      {
        var subVal = item.Trim().Split(' ');
        dict.Add(subVal[0].Trim(), subVal[1].Trim());
      }

      return dict;
    }

    /// <summary>
    /// Base 0 maps to $WORLD. A MACH_DEF_INDEX of 0 gives plain BASE_DATA[n], and a negative one
    /// throws. A positive index is resolved by MECH_TYPE and COOP_KRC_INDEX: #ROBOT with krc 1
    /// gives plain base data and with krc above 1 gives an LK(...) link. #NONE needs krc 0. Any
    /// combination not handled here throws InvalidOperationException.
    /// </summary>
    public string GetActiveBaseString(int baseNumber)
    {
      if(baseNumber == 0)
        return "$WORLD";

      int machineFrameIndex = movementBase.Variables.GetIntVariable($"MACHINE_FRAME_DAT[{baseNumber}].MACH_DEF_INDEX");

      if(machineFrameIndex > 0)
      {
        var mechatronikType = movementBase.Variables.GetVariable<string>($"MACHINE_DEF[{machineFrameIndex}].MECH_TYPE");
        int krc = movementBase.Variables.GetIntVariable($"MACHINE_DEF[{machineFrameIndex}].COOP_KRC_INDEX");

        if(string.Compare(mechatronikType, "#ROBOT", true, CultureInfo.InvariantCulture) == 0)
        {
          if(krc > 1)
          {
            return $"LK(MACHINE_DEF[{machineFrameIndex}].ROOT," +
                       $"$COOP_KRC[MACHINE_DEF[{machineFrameIndex}].COOP_KRC_INDEX].IP_ADDR[]," +
                       $"BASE_DATA[{baseNumber}]," +
                       $"MACHINE_DEF[{machineFrameIndex}].MECH_TYPE)";
          }
          else if(krc == 1)
          {
            return $"BASE_DATA[{baseNumber}]";
          }
          else
          {
            throw new InvalidOperationException($"MACHINE_DEF[{machineFrameIndex}].MECH_TYPE={mechatronikType}, MACHINE_DEF[{machineFrameIndex}].COOP_KRC_INDEX={krc}");
          }
        }
        else if(string.Compare(mechatronikType, "#NONE", true, CultureInfo.InvariantCulture) == 0)
        {
          if(krc == 0)
          {
            return $"BASE_DATA[{baseNumber}]";
          }
          else
          {
            throw new InvalidOperationException($"MACHINE_DEF[{machineFrameIndex}].MECH_TYPE={mechatronikType}, MACHINE_DEF[{machineFrameIndex}].COOP_KRC_INDEX={krc}");
          }
        }
        else if(System.Text.RegularExpressions.Regex.IsMatch(mechatronikType, @"#E(A|B|C|D|E|F)SYS", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant | System.Text.RegularExpressions.RegexOptions.Compiled))
        {
          // The pattern is not anchored, so any MECH_TYPE that contains #EASYS through #EFSYS
          // matches. A krc above 1 gives LK(...), and a krc of 1 gives an EK(...) external
          // kinematic expression.
          if(krc > 1)
          {
            return $"LK(MACHINE_DEF[{machineFrameIndex}].ROOT," +
                       $"$COOP_KRC[MACHINE_DEF[{machineFrameIndex}].COOP_KRC_INDEX].IP_ADDR[]," +
                       $"BASE_DATA[{baseNumber}]," +
                       $"MACHINE_DEF[{machineFrameIndex}].MECH_TYPE)";
          }
          else if(krc == 1)
          {
            return $"EK(MACHINE_DEF[{machineFrameIndex}].ROOT,MACHINE_DEF[{machineFrameIndex}].MECH_TYPE,BASE_DATA[{baseNumber}])";
          }
          else
          {
            throw new InvalidOperationException($"MACHINE_DEF[{machineFrameIndex}].MECH_TYPE={mechatronikType}, MACHINE_DEF[{machineFrameIndex}].COOP_KRC_INDEX={krc}");
          }
        }
        else if(string.Compare(mechatronikType, "#CONVEYOR", true, CultureInfo.InvariantCulture) == 0)
        {
          // The conveyor's state comes from evaluating an MD_GETSTATE function expression; any
          // state other than #ACTIVE throws.
          if(movementBase.Variables.GetVariable<string>($"=MD_GETSTATE(MACHINE_DEF[{machineFrameIndex}].NAME[])") != "#ACTIVE")
          {
            throw new InvalidOperationException(movementBase.Resources.GetString("TechHandler#ErrorConveyorDeviceNotActive"));
          }
          else
          {
            return $"EB(MACHINE_DEF[{machineFrameIndex}].ROOT,MACHINE_DEF[{machineFrameIndex}].NAME[],BASE_DATA[{baseNumber}],CONV_PART_NBR[{machineFrameIndex}])";
          }
        }
        else
        {
          throw new InvalidOperationException($"MACHINE_DEF[{machineFrameIndex}].MECH_TYPE={mechatronikType}");
        }
      }
      else if(machineFrameIndex == 0)
      {
        return $"BASE_DATA[{baseNumber}]";
      }
      else
      {
        throw new InvalidOperationException($"MACHINE_FRAME_DAT[{baseNumber}].MACH_DEF_INDEX={machineFrameIndex}");
      }
    }

    public string GetActiveToolString(int toolNumber)
    {
      // Tool 0 means no tool frame, so the null frame is used instead of TOOL_DATA[0].
      if(toolNumber == 0)
        return "$NULLFRAME";

      return $"TOOL_DATA[{toolNumber}]";
    }

    /// <summary>
    /// Adds the correction frames and writes $BASE and $ACT_BASE. For a plain expression,
    /// "BASE_DATA[3]" with both corrections becomes "BASE_CORR:BASE_DATA[3]:M_BASE_CORR". For an
    /// LK, EK or EB expression, the corrections are inserted around each BASE_DATA[n] inside it.
    /// </summary>
    public bool SetBase(int baseNumber, string baseCorrection1, string baseCorrection2)
    {
      bool result = true;

      string base_expr = GetActiveBaseString(baseNumber);

      // The upper-case copy is taken before any correction is added, so both prefix checks test
      // the uncorrected expression.
      var baseExprUpp = base_expr.ToUpper();

      if(baseCorrection1 != null)
        base_expr = baseExprUpp.StartsWith("EK(") || baseExprUpp.StartsWith("EB(") || baseExprUpp.StartsWith("LK(") ?
                    base_expr.Replace("BASE_DATA[", baseCorrection1 + ":BASE_DATA[") :
                    baseCorrection1 + ":" + base_expr;

      if(baseCorrection2 != null)
      {
        // Only a bracketed decimal index matches, so a BASE_DATA[...] with a non-numeric index
        // gets no suffix.
        base_expr = (baseExprUpp.StartsWith("EK(") || baseExprUpp.StartsWith("EB(") || baseExprUpp.StartsWith("LK(")) ?
                    System.Text.RegularExpressions.Regex.Replace(base_expr, @"(?<rep>BASE_DATA\[[0-9]+\])", "${rep}:" + baseCorrection2) :
                    base_expr + ":" + baseCorrection2;
      }

      movementBase.Variables.SetVariable("$BASE", base_expr);
      var max_base = GetIntVariable("MAX_BASE", 32);
      // $ACT_BASE takes the base number only when it lies in 1..MAX_BASE (32 if uninitialized) and
      // 0 otherwise; $BASE is written regardless.
      movementBase.Variables.SetVariable("$ACT_BASE", CheckNumber(baseNumber, 1, max_base) ? baseNumber : 0);

      return result;
    }

    private int GetIntVariable(string variableName, int defaultValue)
    {
      if(movementBase.Variables.IsVariableInitialized(variableName))
        return movementBase.Variables.GetIntVariable(variableName);
      else
        return defaultValue;
    }

    /// <summary>
    /// A non-negative device index writes an offset only for axis 7 or higher. With a device name
    /// the offset becomes, e.g., EO("Dev",12.5), and without one the plain number is written. A
    /// negative index resets $JOINT_OFFSET[7] through [12] to 0.
    /// </summary>
    public void SetJointOffset(int baseNumber)
    {
      if(baseNumber != 0) //no joint offset in world coordinates
      {
        var jointDevIndex = movementBase.Variables.GetIntVariable(null, $"JOINT_DEVICE_INDEX[{baseNumber}]");
        if(jointDevIndex >= 0)
        {
          var device_offset = movementBase.Variables.GetDoubleVariable(null, $"JOINT_DEVICE[{jointDevIndex}].OFFSET");
          var deviceAxisIndex = movementBase.Variables.GetIntVariable(null, $"JOINT_DEVICE[{jointDevIndex}].AXIS_INDEX");

          if(deviceAxisIndex >= 7)
          {
            var device_name = movementBase.Variables.GetVariable<string>(null, $"JOINT_DEVICE[{jointDevIndex}].Name[]");
            // Surrounding whitespace and quotes are stripped so that a name which is blank or only
            // quotes counts as empty.
            device_name = device_name.Trim().Trim('"');

            if(string.IsNullOrEmpty(device_name.Trim()))
            {
              movementBase.Variables.SetVariable(null, $"$JOINT_OFFSET[{deviceAxisIndex}]", device_offset);
            }
            else
            {
              var jtOffset = $"EO(\"{device_name}\",{device_offset.ToString(CultureInfo.InvariantCulture)})";

              movementBase.Variables.SetVariable(null, $"$JOINT_OFFSET[{deviceAxisIndex}]", jtOffset);
            }
          }
        }
        else
        {
          // Reset
          for(var i = 6; i < 12; i++)
            movementBase.Variables.SetVariable(null, $"$JOINT_OFFSET[{i + 1}]", 0);
        }
      }
    }

    /// <summary>
    /// An uninitialized mass reads as -1, so load 0, a missing mass and a negative mass all fall
    /// back to the default load. The additional loads are updated in every case.
    /// </summary>
    public void SetLoad(int loadNumber)
    {
      if(loadNumber == 0)
      {
        SetDefaultLoad();
      }
      else
      {
        double mass = GetDoubleVariable($"LOAD_DATA[{loadNumber}].M", -1);
        if(mass >= 0)
          movementBase.Variables.SetVariable("$LOAD", $"LOAD_DATA[{loadNumber}]");
        else
          SetDefaultLoad();
      }

      SetAdditionalLoad();
    }

    /// <summary>
    /// Corrections wrap the tool expression, e.g. tool 2 with both becomes
    /// "TOOL_CORR_W:TOOL_DATA[2]:TOOL_CORR". $ACT_TOOL gets the number without a range check.
    /// </summary>
    public void SetTool(int toolNumber, string toolCorrection1, string toolCorrection2)
    {
      var tool = GetActiveToolString(toolNumber);
      var tool_local = toolCorrection1 != null ? toolCorrection1 + ":" + tool : tool;
      var tool_global = toolCorrection2 != null ? tool_local + ":" + toolCorrection2 : tool_local;

      movementBase.Variables.SetVariable("$TOOL", tool_global);
      movementBase.Variables.SetVariable("$ACT_TOOL", toolNumber);
    }

    /// <summary>
    /// Returns true for a number within the inclusive range, e.g. 1 and 32 both pass for 1..32.
    /// </summary>
    private bool CheckNumber(int number, int lowerLimit, int upperLimit)
    {
      return number >= lowerLimit ? (number <= upperLimit ? true : false) : false;
    }

    /// <summary>
    /// Handles LOAD_A1 to LOAD_A3. A non-negative mass links the matching data variable. Otherwise
    /// A3 gets its default component variables, and A1 and A2 get an all-zero literal, "{LOAD: M 0,
    /// CM {FRAME: X 0, ...}, J {INERTIA: X 0, Y 0, Z 0}}".
    /// </summary>
    private void SetAdditionalLoad()
    {
      for(int i = 1; i <= 3; i++)
      {
        var mass = GetDoubleVariable($"LOAD_A{i}_DATA.M", -1);
        if(mass >= 0)
        {
          movementBase.Variables.SetVariable($"$LOAD_A{i}", $"LOAD_A{i}_DATA");
        }
        else
        {
          if(i == 3)
          {
            movementBase.Variables.SetVariable($"$LOAD_A{i}.M", $"$DEF_LA{i}_M");
            movementBase.Variables.SetVariable($"$LOAD_A{i}.CM", $"$DEF_LA{i}_CM");
            movementBase.Variables.SetVariable($"$LOAD_A{i}.J", $"$DEF_LA{i}_J");
          }
          else
          {
            string frame_string = "{" + string.Format(CultureInfo.InvariantCulture, "FRAME: X {0}, Y {1}, Z {2}, A {3}, B {4}, C {5}", 0, 0, 0, 0, 0, 0) + "}";
            string inertia_string = "{" + string.Format(CultureInfo.InvariantCulture, "INERTIA: X {0}, Y {1}, Z {2}", 0, 0, 0) + "}";
            string load_string = "{" + string.Format(CultureInfo.InvariantCulture, "LOAD: M {0}, CM {1}, J {2}", 0.0, frame_string, inertia_string) + "}";

            movementBase.Variables.SetVariable($"$LOAD_A{i}", load_string);
          }
        }
      }
    }

    /// <summary>
    /// Each component is written as the name of its default variable rather than as a numeric
    /// value.
    /// </summary>
    private void SetDefaultLoad()
    {
      movementBase.Variables.SetVariable("$LOAD.M", "$DEF_L_M");
      movementBase.Variables.SetVariable("$LOAD.CM", "$DEF_L_CM");
      movementBase.Variables.SetVariable("$LOAD.J", "$DEF_L_J");
    }

    private void SetIpoMode(string ipoMode)
    {
      movementBase.Variables.SetVariable("$IPO_MODE", ipoMode);
    }
  }
}
