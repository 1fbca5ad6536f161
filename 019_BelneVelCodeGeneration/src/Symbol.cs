/*
 * Immutable record of a variable name, its source and its target controller. The constructor
 * throws ArgumentNullException for a null in any of the three, and also for an empty name or
 * source.
 */
namespace BelneVel.CodeGeneration
{
 using System;
 using BelneVel.Atoms.Device;

 public class Symbol
 {
  private readonly string variableName;
  private readonly string source;
  private readonly IDeviceController target;

  public Symbol(string variableName, string source, IDeviceController target)
  {
   Check(variableName, "variableName");
   Check(source, "source");
   Check(target, "target");
   this.variableName = variableName;
   this.source = source;
   this.target = target;
  }

  /// <summary>
  /// The string overload treats empty like null; target is not a string, so it goes to the object
  /// overload.
  /// </summary>
  private static void Check(string parameter, string parameterName)
  {
   if (string.IsNullOrEmpty(parameter))
   {
    throw new ArgumentNullException(parameterName);
   }
  }

  private static void Check(object parameter, string parameterName)
  {
   if (parameter == null)
   {
    throw new ArgumentNullException(parameterName);
   }
  }

  public string VariableName
  {
   get
   {
    return variableName;
   }
  }

  public string Source
  {
   get
   {
    return source;
   }
  }

  public IDeviceController Target
  {
   get
   {
    return target;
   }
  }
 }
}
