/*
 * Prints the diagram panel as a visual once the user confirms a print dialog preset to landscape.
 */
using System;
using System.Printing;
using System.Windows.Controls;
using Northwoods.GoXam;
using BelneVel.Dtms.Base.Base;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.View
{
  public static class PrintDiagram
  {
    public static void Print(Diagram diagram, ICommunicationDtmBase communicationDtm)
    {
      PrintDialog printDialog = new PrintDialog { PrintTicket = { PageOrientation = PageOrientation.Landscape } };
      // Cancel or close returns false or null, which GetValueOrDefault turns into false, so
      // nothing is printed.
      if (printDialog.ShowDialog().GetValueOrDefault())
      {
        try
        {
          printDialog.PrintVisual(diagram.Panel, "diagram");
        }
        catch (Exception)
        {
          // Any print failure is reported as a warning instead of propagating.
          communicationDtm.DtmMessageNotifier.NotifyWarning("PrintWarning");
        }
      }
    }
  }
}
