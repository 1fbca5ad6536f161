namespace BelneVel.KernelSystem.Mada
{
  using System;
  using System.Runtime.Serialization;

  using BelneVel.KernelSystem.Math;

  #region Enums

  /// <summary>
  /// The values start at 1, so the default value 0 names no direction.
  /// </summary>
  public enum ToolDirection
  {
    X = 1,
    Y = 2,
    Z = 3
  }
  
  /// <summary>
  /// Indicate the result of several mada functions
  /// </summary>
  /// <remarks>Errorcodes which the application should understand are grouped from to 0, errors which have to be undestood by KRC
  /// should be grouped to negative numbers</remarks>
  public enum ROBOT_RETURN_TYPE
  {
      INPUTS_INVALID = -5,
      
      TRANSFORMATION_NOT_CONFIGURED = -4,
      
      DYNAMIC_MODEL_NOT_CONFIGURED = -3,
      
      MADA_INVALID = -2,
      ERROR = -1,
      OK = 0
  };

  #endregion

  #region Classes

  /// <summary>
  /// Not thrown by PositionTransformation, which reports load failures as
  /// InvalidOperationException.
  /// </summary>
  public class MadaLoadingException : Exception
  {
    public MadaLoadingException()
    {
    }

    public MadaLoadingException(string message)
      : base(message)
    {
    }

    public MadaLoadingException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected MadaLoadingException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }

  /// <summary>
  /// Mass properties of a body, passed to the IRobotExtended1 load-data getters and setters.
  /// </summary>
  public class Load {
    private IFrame centerOfMass;
    private IVector3 inertia;
    private double mass;

    public Load(double mass, IFrame centerOfMass, IVector3 inertia) {
      this.mass = mass;
      this.centerOfMass = centerOfMass;
      this.inertia = inertia;
    }

    public IFrame CenterOfMass {
      get { return centerOfMass; }
      set { centerOfMass = value; }
    }

    public IVector3 Inertia {
      get { return inertia; }
      set { inertia = value; }
    }

    public double Mass {
      get { return mass; }
      set { mass = value; }
    }
  }  
  
  #endregion
}
