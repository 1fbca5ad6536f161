/*
 * Builds the memory value for each global-scope variable by trying, in order, the owner's factory
 * extensions, then three case-insensitive name tables, then a fixed read-only value, and finally a
 * plain value. The first table holds dedicated value types for system variables. The second holds
 * values recomputed on every read. The third holds access rules for stored system values. The
 * valued overloads share one path, while the overload without a value skips every lookup and
 * rejects constant declarations. The rule table is filled once in the constructor and only read
 * afterwards.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory.Rules;
using BelneVel.KrlInterpreter.Memory.Values;
using BelneVel.KrlInterpreter.Memory.Values.MotionRelevant;
using static BelneVel.KrlInterpreter.Memory.Values.IoSimMemoryValue;

namespace BelneVel.KrlInterpreter.Memory
{
  internal class GlobalScopeValueFactory : IMemoryValueFactory
  {
    /// <summary>
    /// Supplies the FactoryExtensions that are asked first on every valued creation.
    /// </summary>
    private readonly IMemoryManager owner;
    /// <summary>
    /// Passed into every value this factory creates.
    /// </summary>
    private readonly IMemoryScope scope;
    /// <summary>
    /// Maps names to access rules, case-insensitively, so "$vel" and "$VEL" hit the same entry; it
    /// is filled only in the constructor.
    /// </summary>
    private readonly IDictionary<string, IAccessRule> accessRules;

    /// <summary>
    /// Einträge sind schreibgeschützt und verändern sich bei jedem Lesevorgang.
    /// </summary>
    private readonly Dictionary<string, Func<IRequester, object>> computedVariables =
      new Dictionary<string, Func<IRequester, object>>(StringComparer.InvariantCultureIgnoreCase)
      {
        { "$DATE", GetDate }
      };

    /// <summary>
    /// Checked before computedVariables and accessRules, so a name such as "$MOTION_MODE",
    /// "$PAL_MODE", "$CP_VEL_MODE" or "$SPL_VEL_RESTR", which also has an access rule, always gets
    /// its dedicated type here. These factories receive no value argument, so an initial value
    /// passed for these names is not handed on.
    /// </summary>
    private readonly Dictionary<string, Func<IMemoryScope, IVariableDeclaration, IMemoryValue>> specialSystemVariables =
      new Dictionary<string, Func<IMemoryScope, IVariableDeclaration, IMemoryValue>>(StringComparer.InvariantCultureIgnoreCase)
      {
        { "$OV_ROB", (s, d) => new SpeedOverrideMemoryValue(s, d) },

        { "$AXIS_ACT", (s, d) => new ActualJointsMemoryValue(s, d) },
        { "$POS_ACT", (s, d) => new ActualPositionMemoryValue(s, d) },

        { "$ROB_TIMER", (s, d) =>
          {
            // Each call of this factory starts its own stopwatch, so the timer counts from the
            // moment this value is created.
            var timer = new TimerValue();
            // The read function ignores the requester and returns the elapsed milliseconds, so
            // successive reads keep growing.
            return new ComputedMemoryValue("$ROB_TIMER", s, _ => timer.GetValue(), d);
          }
        },

        { "$MOVE_STATE", (s, d) => new MoveStateMemoryValue(s, d) },
        { "$PAL_MODE", (s, d) => new PalletizingModeMemoryValue(s, d) },
        { "$MOTION_MODE", (s, d) => new MotionModeMemoryValue(s, d) },
        { "$CP_VEL_MODE", (s, d) => new DynamicLinMemoryValue(s, d) },
        { "$SPL_VEL_MODE", (s, d) => new SplineMotionProfileMemoryValue(s, d) },
        { "$SPL_VEL_RESTR", (s, d) => new SplineVelocityRestrictionsMemoryValue(s, d) },
        { "$DISTANCE", (s, d) => new DistanceMemoryValue(s, d, DistanceType.Distance) },
        { "$DIST_NEXT", (s, d) => new DistanceMemoryValue(s, d, DistanceType.Next) },
        { "$DIST_LAST", (s, d) => new DistanceMemoryValue(s, d, DistanceType.Last) },
        { "$TECHVAL", (s, d) => new TechValMemoryValue(s, d) },
        { "$IOSIM_IN", (s, d) => new IoSimMemoryValue(IoType.Input, s, d) },
        { "$IOSIM_OUT", (s, d) => new IoSimMemoryValue(IoType.Output, s, d) },
        { "$VEL_APPL", (s, d) => new VelApplMemoryValue(s, d) },
      };

    /// <summary>
    /// Both arguments are required; a null for either throws ArgumentNullException before any rule
    /// is registered.
    /// </summary>
    public GlobalScopeValueFactory(IMemoryManager owner, IMemoryScope scope)
    {
      this.owner = owner ?? throw new ArgumentNullException(nameof(owner));
      this.scope = scope ?? throw new ArgumentNullException(nameof(scope));

      // The comparer must be given here, before the Adds, for lookups to ignore case; Add throws
      // on a repeated key, so each name can appear only once below.
      accessRules = new Dictionary<string, IAccessRule>(StringComparer.InvariantCultureIgnoreCase);

      #region Access-Rules

      accessRules.Add("$SPL_BLOCK_LINE_SELECT", AccessRules.ReadAndWrite);
      accessRules.Add("$MOTION_MODE", AccessRules.ReadAndWrite);
      accessRules.Add("$STOP_CONST_VEL_RED", AccessRules.ReadAndWrite);
      accessRules.Add("$ENERGY_MEASURING", AccessRules.ReadAndWrite);
      accessRules.Add("$MASTERINGTEST_ACTIVE", AccessRules.ReadAndWrite);
      accessRules.Add("$MASTERINGTEST_GROUP", AccessRules.ReadAndWriteRange(0, 3));
      accessRules.Add("$CYCFLAG", AccessRules.ReadAndWrite);
      accessRules.Add("$TIMER", AccessRules.ReadAndWrite);
      accessRules.Add("$TIMER_STOP", AccessRules.ReadAndWrite);
      accessRules.Add("$TENSION", AccessRules.ReadAndWrite);
      accessRules.Add("$I2T_OL", AccessRules.ReadAndWrite);
      accessRules.Add("$OV_PRO1", AccessRules.ReadAndWrite);
      accessRules.Add("$VEL_EXTAX", AccessRules.ReadAndWrite);
      accessRules.Add("$ACC_EXTAX", AccessRules.ReadAndWrite);
      accessRules.Add("$COLLMON_TOL_PRO", AccessRules.ReadAndWrite);
      accessRules.Add("$BWDSTART", AccessRules.ReadAndWrite);
      accessRules.Add("$TRACE_FOLDER", AccessRules.ReadAndWrite);
      accessRules.Add("$MOUSE_ACT", AccessRules.ReadAndWrite);
      accessRules.Add("$TIMER_FLAG", AccessRules.ReadAndWrite);
      accessRules.Add("$FLAG", AccessRules.ReadAndWrite);
      accessRules.Add("$SIMULATE", AccessRules.ReadAndWrite);
      accessRules.Add("$PHGBRIGHT", AccessRules.ReadAndWrite);
      accessRules.Add("$PHGCONT", AccessRules.ReadAndWrite);
      accessRules.Add("$SEN_PINT", AccessRules.ReadAndWrite);
      accessRules.Add("$APP_INT", AccessRules.ReadAndWrite);
      accessRules.Add("$SEN_PINT_C", AccessRules.ReadAndWrite);
      accessRules.Add("$SEN_PREA", AccessRules.ReadAndWrite);
      accessRules.Add("$SEN_PREA_C", AccessRules.ReadAndWrite);
      accessRules.Add("$EXTSTARTTYP", AccessRules.ReadAndWrite);
      accessRules.Add("$STOPNOAPROX", AccessRules.ReadAndWrite);
      accessRules.Add("$DUMMY", AccessRules.ReadAndWrite);
      accessRules.Add("$JUS_TOOL_NO", AccessRules.ReadAndWrite);
      accessRules.Add("$ECO_LEVEL", AccessRules.ReadAndWrite);
      accessRules.Add("$EMT_MODE", AccessRules.ReadAndWrite);
      accessRules.Add("$ASYNC_FLT", AccessRules.ReadAndWrite);
      accessRules.Add("$PAL_MODE", AccessRules.ReadAndWrite);
      accessRules.Add("$TORQMON", AccessRules.ReadAndWrite);
      accessRules.Add("$COLLMON_TOL_COM", AccessRules.ReadAndWrite);
      accessRules.Add("$COLLMON_MAX", AccessRules.ReadAndWrite);
      accessRules.Add("$COLLMON_IDX", AccessRules.ReadAndWriteRange(0, 30));
      accessRules.Add("$OV_PRO", AccessRules.ReadAndWriteRange(0, 130));
      // Unlike the integer bounds on the neighbouring ranges, these bounds are passed as doubles.
      accessRules.Add("$OV_APPL", AccessRules.ReadAndWriteRange(0d, 130d));
      // Wraps two rules for one name: a 0 to 130 range and a restriction that only the robot
      // interpreter may write.
      accessRules.Add("$RED_VEL", new CombinedAccessRule(AccessRules.ReadAndWriteRange(0, 130), AccessRules.WritableFromRobotInterpreterOnly));
      accessRules.Add("$RED_VEL_C", AccessRules.WritableFromSystemOnly);
      accessRules.Add("$IN", AccessRules.ReadonlyForInterpreters);
      accessRules.Add("$OUT", AccessRules.DigitalOutputs);
      accessRules.Add("$SOFTPLCINT", AccessRules.ReadAndWrite);
      accessRules.Add("$SOFTPLCREAL", AccessRules.ReadAndWrite);
      accessRules.Add("$SOFTPLCBOOL", AccessRules.ReadAndWrite);
      accessRules.Add("$ANOUT", AccessRules.ReadAndWrite);
      accessRules.Add("$USER_LEVEL", AccessRules.ReadonlyForInterpreters);
      accessRules.Add("$PRO_IP", AccessRules.ReadonlyForInterpreters);
      accessRules.Add("$ADVANCE", AccessRules.ReadAndWrite);
      accessRules.Add("$TOOL", AccessRules.ReadAndWrite);
      accessRules.Add("$BASE", AccessRules.ReadAndWrite);
      accessRules.Add("$LOAD", AccessRules.ReadAndWrite);
      accessRules.Add("$FILTER", AccessRules.ReadAndWrite);
      accessRules.Add("$ORI_TYPE", AccessRules.ReadAndWrite);
      accessRules.Add("$CIRC_TYPE", AccessRules.ReadAndWrite);
      accessRules.Add("$JERK", AccessRules.ReadAndWrite);
      accessRules.Add("$ACT_BASE", AccessRules.ReadAndWrite);
      accessRules.Add("$ACT_EX_AX", AccessRules.ReadAndWrite);
      accessRules.Add("$ACT_TOOL", AccessRules.ReadAndWrite);
      accessRules.Add("$IPO_MODE", AccessRules.ReadAndWrite);
      accessRules.Add("$ACT_GROUP", AccessRules.ReadAndWrite);
      accessRules.Add("$ACC_AXIS", AccessRules.ReadAndWrite);
      accessRules.Add("$ACC", AccessRules.ReadAndWrite);
      accessRules.Add("$VEL", AccessRules.ReadAndWrite);
      accessRules.Add("$APO", AccessRules.ReadAndWrite);
      accessRules.Add("$VEL_AXIS", AccessRules.ReadAndWrite);
      accessRules.Add("$GEAR_JERK", AccessRules.ReadAndWrite);
      accessRules.Add("$LOAD_A1", AccessRules.ReadAndWrite);
      accessRules.Add("$LOAD_A2", AccessRules.ReadAndWrite);
      accessRules.Add("$LOAD_A3", AccessRules.ReadAndWrite);
      accessRules.Add("$TECH", AccessRules.ReadAndWrite);
      accessRules.Add("$TECH_C", AccessRules.WritableFromTriggerOrInterruptOnly);
      accessRules.Add("$SPL_TECH", AccessRules.ReadAndWrite);
      accessRules.Add("$SPL_TECH_C", AccessRules.WritableFromTriggerOrInterruptOnly);
      accessRules.Add("$TECHANGLE", AccessRules.ReadAndWrite);
      accessRules.Add("$TECHANGLE_C", AccessRules.ReadAndWrite);
      accessRules.Add("$EX_AX_IGNORE", AccessRules.WritableFromRobotInterpreterOnly);
      accessRules.Add("$COUNT_I", AccessRules.ReadAndWrite);
      accessRules.Add("$CIRC_MODE", AccessRules.OnlyInSpline);
      accessRules.Add("$VW_FB_HOLD", AccessRules.ReadAndWrite);
      accessRules.Add("$TECHSYS", AccessRules.ReadAndWrite);
      accessRules.Add("$TECHSYS_C", AccessRules.ReadAndWrite);
      accessRules.Add("$SPL_VEL_RESTR", AccessRules.ReadAndWrite);
      accessRules.Add("$CORRECTION", AccessRules.ReadAndWrite);
      accessRules.Add("$B_OUT", AccessRules.ReadAndWrite);
      accessRules.Add("$ASYNC_EX_AX_DECOUPLE", AccessRules.ReadAndWrite);
      accessRules.Add("$CP_VEL_MODE", AccessRules.ReadAndWrite);
      accessRules.Add("$FAST_MEAS_COUNT_RESET", AccessRules.ReadAndWrite);
      accessRules.Add("$SYNC_ID", AccessRules.OnlyInSpline);
      accessRules.Add("$SYNC_LIST", AccessRules.OnlyInSpline);
      accessRules.Add("$LINE_SEL_OK", AccessRules.ReadAndWrite);
      accessRules.Add("$TRACE", AccessRules.ReadAndWriteMembersOnly);
      accessRules.Add("@SystemOverride", AccessRules.ReadOnly);

      #endregion
    }

    #region CreateMemoryValue

    /// <summary>
    /// Allocates without an initial value. A constant declaration is rejected because it would have
    /// nothing to hold; a null declaration is allowed. No extension or table is consulted, so even
    /// "$DATE" created this way becomes a plain MemoryValue.
    /// </summary>
    public IMemoryValue CreateMemoryValue(string name, IVariableDeclaration variableDeclaration)
    {
      if (variableDeclaration != null && variableDeclaration.Const)
      {
        throw new InvalidOperationException("Constant variables must be allocated with a value.");
      }

      return new Values.MemoryValue(name, scope, variableDeclaration);
    }

    public IMemoryValue CreateMemoryValue(string name, IVariableDeclaration variableDeclaration, object value)
    {
      // Only a declaration marked Const makes the value read-only; a null declaration gives a
      // writable value.
      var isReadOnly = variableDeclaration != null && variableDeclaration.Const;

      return CreateMemoryValue(name, variableDeclaration, value, isReadOnly);
    }

    public IMemoryValue CreateMemoryValue(string name, IVariableDeclaration variableDeclaration, object value, bool isReadOnly)
    {
      // The first extension that returns non-null wins, so the order of owner.FactoryExtensions
      // decides which extension handles a name.
      foreach (var factoryExtension in owner.FactoryExtensions)
      {
        var factoryExtensionValue = factoryExtension.CreateMemoryValue(scope, name, variableDeclaration, value);

        if (factoryExtensionValue != null)
        {
          return factoryExtensionValue;
        }
      }

      // The table lookups run before the read-only check, so a constant whose name is in a table
      // gets the table's type instead of a fixed value.
      IMemoryValue specialValue = GetSpecialMemoryValue(name, variableDeclaration, value);

      if (specialValue != null)
      {
        return specialValue;
      }

      if (isReadOnly)
      {
        // The captured value is returned on every read regardless of requester, which makes a
        // constant unchangeable through this object.
        return new ComputedMemoryValue(name, scope, r => value, variableDeclaration);
      }

      return new Values.MemoryValue(name, scope, variableDeclaration, value);
    }

    /// <summary>
    /// Gibt einen Memory-Value für globale bzw. systemvariablen zurück.
    /// Es wird geprüft, ob die Variable einem speziellen Typ zugewiesen werden kann,
    /// oder ob es sich um eine schreibgeschützte bzw. andersartig mit Zugriffsbeschränkungen
    /// ausgestattete Variable handelt.
    /// </summary>
    private IMemoryValue GetSpecialMemoryValue(string name, IVariableDeclaration variableDeclaration, object value)
    {
      // A dedicated type is built fresh for each call, with scope and declaration but without the
      // value.
      if (this.specialSystemVariables.TryGetValue(name, out var specialSystemVariable))
      {
        return specialSystemVariable(scope, variableDeclaration);
      }

      if (this.computedVariables.TryGetValue(name, out var computedValueFunc))
      {
        // For "$DATE" this yields a new date structure on every read.
        return new ComputedMemoryValue(name, scope, computedValueFunc, variableDeclaration);
      }

      if (this.accessRules.TryGetValue(name, out var accessRule))
      {
        // Unlike the dedicated types, the given value is kept and guarded by the name's rule.
        return new SystemMemoryValue(name, scope, variableDeclaration, value, accessRule);
      }

      // Wenn sich der Name auf '$' anfängt, handelt es sich entweder um eine Systemvariable, oder
      // um eine Globale Variable. Ansonsten können beliebige Modul-Variablen als global definiert werden.

      if (name.StartsWith("$") && variableDeclaration != null && IsFromOperate(variableDeclaration))
      {
        // A "$" name with no table entry becomes read-only for interpreters only when it is
        // declared in an Operate module; any other name falls through to null. For example,
        // "$MYVAR" declared in a module of another type is not handled here.
        return new SystemMemoryValue(name, scope, variableDeclaration, value, AccessRules.ReadonlyForInterpreters);
      }

      // Null tells CreateMemoryValue to fall back to a fixed read-only value or a plain
      // MemoryValue.
      return null;
    }

    private static bool IsFromOperate(IVariableDeclaration variableDeclaration)
    {
      IKrlModule module = variableDeclaration.Module;

      // The property pattern is false when Module is null, so a declaration without a module never
      // counts as Operate.
      return module is { ModuleType: ModuleType.Operate };
    }

    #endregion

    private static object GetDate(IRequester requester)
    {
      // The clock is read once, so every field comes from the same instant.
      DateTime now = DateTime.Now;

      // Each field takes one component of that instant; at 14:05:09.250 HOUR is 14, MIN is 5, SEC
      // is 9 and CSEC is 250.
      var structure = new Structure
      {
        ["CSEC"] = now.Millisecond,
        ["SEC"] = now.Second,
        ["MIN"] = now.Minute,
        ["HOUR"] = now.Hour,
        ["DAY"] = now.Day,
        ["MONTH"] = now.Month,
        ["YEAR"] = now.Year
      };

      // The structure is frozen before it is returned, and since each read builds a new one, no
      // two reads share an instance.
      structure.Freeze();

      return structure;
    }
  }
}
