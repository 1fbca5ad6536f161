/*
 * Validates a drive's slave type when the SlaveType member changes. It stores the error text, or
 * null when the value is valid, under that member in Errors.
 */
using System.Linq;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.ViewModel
{
  using System;

  public class MasterSlaveValidationContext : ValidationContext
  {
    public MasterSlaveValidationContext(IDrive drive, Func<string, string> resolveResource)
      : base(resolveResource)
    {
      this.Drive = drive;
    }

    public IDrive Drive { get; set; }

    public string SlaveType => SlaveTypeMember == null ? null : GetValue<string>(SlaveTypeMember);


    public IValidationContextMember SlaveTypeMember => Members.ContainsKey("SlaveType") ? Members["SlaveType"] : null;

    public override void Validate(IValidationContextMember sender)
    {
      if (sender.Equals(this.SlaveTypeMember))
      {
        this.Errors[sender] = ValidateSlaveType();
      }
    }

    private bool IsMasterDrive(IDrive drive)
    {
      return drive.KinematicNode != null;
    }

    private string ValidateSlaveType()
    {
      // A drive with a kinematic node counts as a master and must have slave type "None". Other
      // drives that sit under a parent drive need a slave type. A tension slave must be its
      // parent's only slave and may have no slaves itself.
      if (IsMasterDrive(Drive))
      {
        if (SlaveType != "None")
        {
          return Translate("MasterDriveCanNotHaveSlaveType");
        }
      }
      else
      {
        var parentDrive = Drive.Parent as IDrive;
        if (parentDrive != null && SlaveType == "None")
        {
          return Translate("NoSlaveTypeDefined");
        }

        if (SlaveType == "TensionSlave")
        {
          if (parentDrive != null && parentDrive.SlaveDrives.Count > 1)
          {
            return Translate("OnlyOneTensionSlavePossible");
          }

          if (Drive.SlaveDrives.Any())
          {
            return Translate("TensionSlavesCanNotHaveSlaves");
          }
        }
      }

      return null;
    }
  }
}
