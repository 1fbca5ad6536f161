/*
 * Describes an execution environment by three optional strings and decides whether one environment
 * may run on another, where values may list alternatives separated by semicolons that are matched
 * case-insensitively. Equality and hashing, by contrast, compare the three strings exactly and
 * case-sensitively.
 */
namespace BelneVel.Dtms.Base.Infrastructure
{
  using System;

  using BelneVel.Dtms.Base.Interfaces;

  /// <summary>
  /// Beschreibt eine Ausführungsumgebung aus Steuerung, Roboter und Robotertyp.
  /// </summary>
  public class WovEnvironment : IEnvironment, IEquatable<WovEnvironment>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="WovEnvironment"/> class.
    /// </summary>
    public WovEnvironment(string controller, string robot, string robotType)
    {
      this.Controller = controller;
      this.Robot = robot;
      this.RobotType = robotType;
    }

    #region Eigenschaften

    /// <summary>
    /// Die ControllerEigenschaft.
    /// </summary>
    public string Controller { get; }

    /// <summary>
    /// Die RobotEigenschaft.
    /// </summary>
    public string Robot { get; }

    /// <summary>
    /// Die RobotTypeEigenschaft.
    /// </summary>
    public string RobotType { get; }

    #endregion

    /// <summary>
    /// Each non-empty property of this instance is a condition, and empty or null ones impose
    /// nothing. Robot and Controller need an exact match against a trimmed list entry, so Robot "KR
    /// C2; KR C3" accepts an environment whose Robot is "kr c3".
    /// </summary>
    public bool IsExecutableOn(IEnvironment environment)
    {
      // HINWEIS: exakter Vergleich, da die Angaben als Ausführungsbedingungen zu 
      // verstehen sind, also z.B. KR C2; KR C3 => Beide Versionen erlaubt!
      if (!String.IsNullOrEmpty(this.Robot)
          && (environment.Robot == null || !IsEnvironmentValueEnable(this.Robot, environment.Robot, true)))
      {
        return false;
      }

      // Here the roles are swapped: the list entries come from the given environment's RobotType,
      // and this RobotType passes if it contains any entry, so entry "KR 16" matches "KR 16-2". A
      // null RobotType in the given environment fails.
      if (!String.IsNullOrEmpty(this.RobotType)
          && !IsEnvironmentValueEnable(environment.RobotType, this.RobotType, false))
      {
        return false;
      }

      if (!String.IsNullOrEmpty(this.Controller)
          && (environment.Controller == null || !IsEnvironmentValueEnable(this.Controller, environment.Controller, true)))
      {
        return false;
      }

      return true;
    }

    public bool Equals(WovEnvironment other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      if (!Equals(other.Controller, this.Controller))
      {
        return false;
      }

      if (!Equals(other.RobotType, this.RobotType))
      {
        return false;
      }

      if (!Equals(other.Robot, this.Robot))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Each access builds a new instance, and with all three values null it passes every
    /// IsExecutableOn check.
    /// </summary>
    public static WovEnvironment Empty => new WovEnvironment(null, null, null);

    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      // Exact type check, so an instance of a derived type never equals a WovEnvironment here.
      if (obj.GetType() != typeof(WovEnvironment))
      {
        return false;
      }

      return Equals((WovEnvironment)obj);
    }

    public override int GetHashCode()
    {
      int hashCode = (this.Robot != null ? this.Robot.GetHashCode() : 0);
      hashCode ^= (this.Controller != null ? this.Controller.GetHashCode() : 0);
      hashCode ^= (this.RobotType != null ? this.RobotType.GetHashCode() : 0);
      return hashCode;
    }

    public override string ToString()
    {
      return $"Robot={this.Robot}, Controller={this.Controller}, RobotType={this.RobotType}";
    }

    private static bool IsEnvironmentValueEnable(string values, string expected, bool compareExactly)
    {
      // The expected value is lowered before the null check on the list, so callers must pass a
      // non-null expected value; the three calls in IsExecutableOn guarantee this.
      var expectedLower = expected.ToLower();

      if (values == null)
      {
        return false;
      }

      string[] splitted = values.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
      foreach (string s in splitted)
      {
        if (compareExactly && string.Equals(s.Trim().ToLower(), expectedLower)
            || !compareExactly && expectedLower.Contains(s.ToLower()))
        {
          return true;
        }
      }

      return false;
    }
  }
}
