/*
 * Deletes an external offset driver, asking the user first when references are connected to it.
 * Execute stores the driver, and DoExecute collects the sources of the driver's connections. If
 * there are any, it shows a yes/no box whose text BuildMessage assembles from resource strings. On
 * Yes, or when no connections exist, the deletion is handed to the IDeleteExternalOffsetDriver
 * command from the provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.WorkVisualCommonUI.Properties;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
  /// <summary>
  /// Command which improves User Experience on deleting an ExternalOffsetDriver
  /// </summary>
  public class DeleteExternalOffsetDriverWithDialog : CommandBase, IDeleteExternalOffsetDriverWithDialog
  {
    public DeleteExternalOffsetDriverWithDialog(IObjectStore objectStore, [NotNull] ICommandProvider commandProvider)
      : base(objectStore)
    {
      // The provider is required because DoExecute fetches the actual delete command from it.
      if (commandProvider == null) throw new ArgumentNullException("commandProvider");
      CommandProvider = commandProvider;
    }

    /// <summary>
    /// The message fragments are read once from resources. DeleteQuestion takes the driver's
    /// display name as its {0} argument.
    /// </summary>
    internal static readonly string DeleteQuestion = Resources.DeleteExternalOffsetDriverWithReferencesQuestion;
    internal static readonly string DeleteConfirmation = Resources.ReallyDeleteExternalOffsetDriverQuestion;
    internal static readonly string DeleteHeader = Resources.DeleteExternalOffsetDriverWithReferencesHeader;

    public override string CommandName
    {
      get
      {
        return "DeleteExternalOffsetDriverWithDialog";
      }
    }

    public void Execute([NotNull] IExternalOffsetDriver externalOffsetDriver)
    {
      if (externalOffsetDriver == null) throw new ArgumentNullException("externalOffsetDriver");
      ExternalOffsetDriver = externalOffsetDriver;
      Execute();

    }

    public ICommandProvider CommandProvider { get; set; }

    public IExternalOffsetDriver ExternalOffsetDriver { get; private set; }

    /// <summary>
    /// Builds the message in this order: the formatted question, a blank line, one "- name" line
    /// per non-null reference, another blank line, then the confirmation. For example, with
    /// references A, null and B, the list shows only "- A" and "- B".
    /// </summary>
    internal static string BuildMessage([NotNull] IList<BelneVel.Atoms.PhysicalObject.IFrameTcpBaseReference> references, [NotNull] IExternalOffsetDriver externalOffsetDriver)
    {
      if (references==null)
      {
        throw new ArgumentNullException("references");
      }

      if (externalOffsetDriver==null)
      {
        throw new ArgumentNullException("externalOffsetDriver");
      }

      var sb = new StringBuilder();
      sb.AppendLine(string.Format(DeleteQuestion, externalOffsetDriver.DisplayName));
      sb.AppendLine();

      foreach (var reference in references)
      {
        if ((reference != null))
        {
          sb.AppendLine(string.Format("- {0}", reference.DisplayName));
        }  
      }
      
      sb.AppendLine();
      sb.AppendLine(DeleteConfirmation);

      return sb.ToString();
    }

    protected override void DoExecute()
    {
      // Sources that are not an IFrameTcpBaseReference become null entries. They still make Any()
      // true, but BuildMessage leaves them out of the list.
      var references = ExternalOffsetDriver.GetConnections<IExternalOffsetDriverConnection>().Select(c => c.Source as BelneVel.Atoms.PhysicalObject.IFrameTcpBaseReference).ToList();
      if (references.Any())
      {
        var answer = LandaliaMessageBox.Show(BuildMessage(references, ExternalOffsetDriver), DeleteHeader, MessageBoxButton.YesNo, MessageBoxImage.Question);
        // Any answer other than Yes aborts without deleting.
        if (answer != MessageBoxResult.Yes)
        {
          return;
        }
      } 
      // This is reached when the user agreed or when no connections exist, so a driver with no
      // connections is deleted without a prompt.
      CommandProvider.GetCommand<IDeleteExternalOffsetDriver>().Execute(ExternalOffsetDriver);
    }
  }
}
