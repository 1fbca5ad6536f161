using System;
using JetBrains.Annotations;

namespace BelneVel.KrlInterpreter
{
  /// <summary>
  /// Holds per-run execution settings; the speed factor starts at 1.0.
  /// </summary>
  internal class ExecutionCustomization : IExecutionCustomization
  {
    private double speedFactor;

    public ExecutionCustomization()
    {
      speedFactor = 1.0;
    }

    public event EventHandler SpeedFactorChanged;

    public double SpeedFactor
    {
      get => speedFactor;
      set
      {
        // Changes smaller than 1e-12 are treated as equal, so listeners are not notified for
        // rounding noise.
        if ( Math.Abs( speedFactor - value ) < 1e-12 )
          return;

        speedFactor = value;
        SpeedFactorChanged?.Invoke( this, EventArgs.Empty );
      }
    }

    public bool SuppressHalt { get; set; }

    /// <summary>
    /// Represents the function that will be called when custom waiting is used.
    /// Custom waiting means that the executed code contains '$WAITFOR' to wait in robot motions.
    /// </summary>
    [CanBeNull]
    public CustomWaitAction CustomWait { get; set; }
  }
}
