using BelneVel.AtomsServices.Interfaces.KinematicMachineServices;
using Syritia.ObjectStore;
using System;
using System.Collections.Generic;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.KernelSystemProvider;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.KinematicTransformations
{
  class KinTransInverseSixAxisRobot : KinTransSixAxisRobot, IKinTransInverse
  {
    public KinTransInverseSixAxisRobot(IObjectStore objectStore, IKernelSystemProviderFactory factory)
      : base(objectStore, factory)
    {
    }
    #region IKinTransInverse Members

    /// <summary>
    /// Gets a value indicating whether a motion descriptor is needed.
    /// </summary>
    public bool NeedsMotionSpecifier { get { return true; } }

    /// <summary>
    /// Gets a value indicating whether a motion descriptor is generated.
    /// </summary>
    public bool GeneratesMotionSpecifier { get { return false; } }

    /// <summary>
    /// Gets the default motion specifier.
    /// </summary>
    /// <returns>IMotionSpecifier.</returns>
    public IMotionSpecifier GetDefaultMotionSpecifier()
    {
      return new MotionDescriptionSixAxisStatus(2, 2);
    }

    /// <summary>
    /// Create motion specifier from MotionDescriptorBase.
    /// </summary>
    /// <param name="descriptor">MotionDescriptorBase with all parameters.</param>
    public IMotionSpecifier GetMotionSpecifierFromDescription(IMotionDescriptor descriptor)
    {
      var actual = new MotionDescriptionSixAxisStatus();
      actual.InitializeFromDomainObject(descriptor);
      return actual;
    }

    /// <summary>
    /// Gets the Motion Specifier, which has been calculated.
    /// </summary>
    /// <value>The descriptor.</value>
    public IMotionSpecifier MotionSpecifier
    {
      // Callers must check GeneratesMotionSpecifier first, since it is always false here.
      get { throw new NotSupportedException("This transformation does not generate a motion descriptor. That can be checked by getting the property generates motion descriptor."); }
    }

    /// <summary>
    /// Gets the Kinematic transformation status.
    /// </summary>
    /// <value>The status.</value>
    public KinTransStatusInverse KinematicStatus { get; private set; }

    /// <summary>
    /// Transforms the specified target point.
    /// </summary>
    /// <param name="position">Target position in world space.</param>
    /// <param name="flange">Used tool to calculate.</param>
    /// <param name="baseFrame">Kinematic base <see cref="Frame"/>.</param>
    /// <param name="description"><c>description</c> to distinguish between different robot-configurations.</param>
    /// <returns>Enumerable collection of kinematic nodes with correct value, as a results of a non-modally transformation.</returns>
    public Dictionary<IKinematicNode, double> Transform(Frame position, IFrameTcpBaseReference flange, Frame baseFrame,
      IMotionSpecifier description)
    {
      // The flange reference is converted into a TCP frame, then passed to the frame overload, so
      // both overloads set the same status.
      return Transform(position, MachineParameter.GetTcpFrameForLandaliaTrafo(flange), baseFrame, description);
    }

    /// <summary>
    /// Transforms the specified target point.
    /// </summary>
    /// <param name="position">Target position in world space.</param>
    /// <param name="tool">Used tool to calculate.</param>
    /// <param name="baseFrame">Kinematic base frame.</param>
    /// <param name="description">The description.</param>
    /// <returns>Enumerable collection of kinematic nodes with correct value, as a results of a non-modally transformation.</returns>
    public Dictionary<IKinematicNode, double> Transform(Frame position, Frame tool, Frame baseFrame,
      IMotionSpecifier description)
    {
      // Without a kernel transformation no solve is possible, so the status reports missing
      // parameters and the result is an empty map.
      if (kernelSystemTrafo == null)
      {
        this.KinematicStatus = KinTransStatusInverse.TooLittleParameter;
        return new Dictionary <IKinematicNode, double>();
      }
      try
      {
        // These defaults apply when no descriptor is given: configuration 2 with only the A2 turn
        // flag set. They must stay aligned with the posture returned by GetDefaultMotionSpecifier.
        var configuration = 2;
        bool turnA1 = false;
        bool turnA2 = true;
        bool turnA3 = false;
        bool turnA4 = false;
        bool turnA5 = false;
        bool turnA6 = false;
        if (description != null)
        {
          // The hard cast throws InvalidCastException for any other specifier type, and the catch
          // below does not handle that exception.
          var sixAxisSpec = (MotionDescriptionSixAxisStatus)description;
          configuration = sixAxisSpec.ConvertStatus();
          turnA1 = sixAxisSpec.TurnA1;
          turnA2 = sixAxisSpec.TurnA2;
          turnA3 = sixAxisSpec.TurnA3;
          turnA4 = sixAxisSpec.TurnA4;
          turnA5 = sixAxisSpec.TurnA5;
          turnA6 = sixAxisSpec.TurnA6;
        }
        // A one-element seed array is passed as the previous axis values, so the kernel solve does
        // not start from the robot's current joint state.
        var prevAxValues = new double[] { 0 };
        var axValues = kernelSystemTrafo.TransformBackward(KinTransHelper.ConvertToKsFrame(position, provider),
          prevAxValues,
          configuration,
          KinTransHelper.ConvertToKsFrame(baseFrame, provider),
          KinTransHelper.ConvertToKsFrame(tool, provider));
        // A null result from the kernel means no joint solution exists for this pose and
        // configuration.
        if (axValues == null)
        {
          this.KinematicStatus = KinTransStatusInverse.Unreachable;
          return new Dictionary<IKinematicNode, double>();
        }
        else
        {
          // Turn flags are applied in axis order A1 to A6, after the kernel solve, because they
          // adjust the solved values rather than the configuration passed in.
          axValues = KinTransHelper.CorrectByTurn(axValues, new[] { turnA1, turnA2, turnA3, turnA4, turnA5, turnA6 });
          this.KinematicStatus = KinTransStatusInverse.Ok;
          return GetOrderedListOfNodesAndAssignValue(axValues);
        }
      }
      catch (InvalidOperationException)
      {
        this.KinematicStatus = KinTransStatusInverse.Unreachable;
      }
      return new Dictionary<IKinematicNode, double>();
    }

    /// <summary>
    /// Pairs the first six kinematic nodes, in the machine's node order, with the first six axis
    /// values. Values beyond index 5 are ignored, and extra nodes beyond the sixth get no entry.
    /// </summary>
    private Dictionary<IKinematicNode, double> GetOrderedListOfNodesAndAssignValue(double[] values)
    {
      var ret = new Dictionary<IKinematicNode, double>();
      var i = 0;
      foreach (var node in KinematicMachine.KinematicNodes)
      {
        ret.Add(node, values[i]);
        i++;
        // Stops after six nodes so the map covers only the six robot axes. If fewer than six
        // values come back, the indexing above throws before reaching this point.
        if (i > 5)
          break;
      }
      return ret;
    }   
    #endregion
  }
}
