/*
 * Builds the confirmation text shown before deleting a TCP or geometric frame that references
 * still use. When the object is an IGeometricTcp, the opening and closing questions come from the
 * TCP resources; anything else gets the geometric-frame resources. Between them, each listed
 * reference adds one "- owner" line.
 */
using System.Collections.Generic;
using System.Text;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.WorkVisualCommonUI.Properties;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
  public static class DeleteReferenceHelper
  {
    public static string BuildMessage(List<IFrameTcpBaseReference> references, IDomainObject domainObject, IToolBaseManagement toolBaseManagement)
    {
      StringBuilder messageText = new StringBuilder();

      string text;
      if (domainObject is IGeometricTcp)
      {
        text = string.Format(Resources.DeleteTcpOwnerWithReferencesQuestion, domainObject.DefaultName());
      }
      else
      {
        text = string.Format(Resources.DeleteGeometricFrameOwnerWithReferencesQuestion, domainObject.DefaultName());
      }
      
      messageText.AppendLine(text);
      messageText.AppendLine();
      IGeometricFrame gFrame = domainObject as IGeometricFrame;

      foreach (IFrameTcpBaseReference tcpReference in references)
      {
        // For a frame, references on the frame's own physical object are skipped. For a TCP,
        // gFrame is null, so every reference is listed, and an owner with several references
        // appears once for each.
        if (gFrame == null || tcpReference.PhysicalObject != gFrame.PhysicalObject)
        {
          messageText.Append("- ");
          messageText.AppendLine(toolBaseManagement.GetOwner(tcpReference).DefaultName());
        }
      }
      messageText.AppendLine();
      if (domainObject is IGeometricTcp)
      {
        text = Resources.ReallyDeleteTcpQuestion;
      }
      else
      {
        text = Resources.ReallyDeleteGeometricFrameQuestion;
      }

      messageText.AppendLine(text);

      return messageText.ToString();
    }
  }
}
