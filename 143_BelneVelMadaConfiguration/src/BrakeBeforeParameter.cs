/*
 * Fills in brake-before parameters that a kinematic machine's KRC parameter set and its motor
 * expressions lack, leaving values that already exist untouched. The two ramp-stop approval flags
 * are created as false, each with its own access-right list from the properties below. Every motor
 * expression of every drive in the machine's kinematic nodes that has no maximum speed gets one
 * derived from the speed-torque data in its stored original XML.
 */
#region

using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Atomizers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;

#endregion

namespace BelneVel.MadaConfiguration
{
  public static class BrakeBeforeParameter
  {
    /// <summary>
    /// Builds a new list on each get, so a caller may change the returned list without affecting
    /// later reads; it goes with the customer approval flag.
    /// </summary>
    public static List<AccessRightEntry> ApprovedByCustomerAccessRights
    {
      get
      {
        return new List<AccessRightEntry>
        {
          new AccessRightEntry( KnownTools.SmartHMI,   AccessRights.RemoteInvisible, AccessRights.All ),
          new AccessRightEntry( KnownTools.WorkVisual, AccessRights.RemoteInvisible, AccessRights.All ),
          new AccessRightEntry( KnownTools.CatalogEditor, AccessRights.RemoteInvisible, AccessRights.Modify )
        };
      }
    }

    /// <summary>
    /// Like the customer list, this is a fresh list per get; it goes with the RampStopApproved
    /// flag.
    /// </summary>
    public static List<AccessRightEntry> ApprovedByLandaliaAccessRights
    {
      get
      {
        return new List<AccessRightEntry>
        {
          new AccessRightEntry( KnownTools.SmartHMI,   AccessRights.Admin, AccessRights.RemoteModify ),
          new AccessRightEntry( KnownTools.WorkVisual, AccessRights.Admin, AccessRights.RemoteModify ),
          new AccessRightEntry( KnownTools.CatalogEditor, unchecked((AccessRights)(-1)), unchecked((AccessRights)(int)0xFFFF0000) )
        };
      }
    }

    public static void SetMissingBrakeBeforeParameters(IParametersFactory parametersFactory,
      IKinematicMachine machine, IEnvironmentContext environment)
    {
      var kinematic = parametersFactory.GetParameters<IKinematicMachineParametersKrc>( machine, environment );

      // Set values for attributes which could not be initialised
      // by machine kinematics because they are not available in KrcParameters.
      if( !kinematic.RampStopApproved.Exists )
      {
        // Only a missing attribute is initialised; an existing value and its access rights are
        // kept as they are.
        kinematic.RampStopApproved.SetValueAndAccessRights( environment, false, ApprovedByLandaliaAccessRights );
      }
      if( !kinematic.RampStopCustomerApproved.Exists )
      {
        kinematic.RampStopCustomerApproved.SetValueAndAccessRights( environment, false, ApprovedByCustomerAccessRights );
      }

      // SelectMany flattens the drives of all kinematic nodes into one sequence, and each drive's
      // motor parameters are read in the same environment.
      foreach( var drive in machine.KinematicNodes.SelectMany( n => n.GetDrives() ) )
      {
        var motorParameters = parametersFactory.GetParameters<IMotorParameters>( drive.Motor, environment );

        foreach( var expression in motorParameters.Expressions )
        {
          if( !expression.MaxSpeed.Exists )
          {
            // The motor file is parsed only when a speed is missing, and the maximum is taken from
            // its speed-torque table.
            var motorFile = MotorFile.ParseContentFromXmlString( expression.OriginalData.Value );
            expression.MaxSpeed.SetValue( environment,
              MotorAtomizer.GetMaxMotorSpeed( motorFile.SpeedTorqueData.SpeedTorque ) );
          }
        }
      }
    }
  }
}
