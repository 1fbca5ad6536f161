/*
 * Turns the object store's solution into a deployable file for one device. The solution is stamped
 * with the device identifier, saved when dirty, and deployed into the temp directory. The result
 * describes that file as a project to send, with addition type TargetOutput.
 */
namespace BelneVel.CodeGeneration
{
 using System.IO;
 using BelneVel.Atoms.Device;
 using BelneVel.AtomsServices;
 using BelneVel.DeploymentPackage;
 using Syritia.ObjectStore;
 using BelneVel.AFApplicationCore;

 public class SolutionTarget : ISolutionTarget
 {
  public IBuildResult Build(IObjectStore objectStore, string localDeviceId)
  {
   // Mark the solution with the targeted robot controller identifier.
   SolutionMetadataManager.SetExtendedInfoField(
     objectStore.Solution,
     SolutionMetadataManager.PredefinedFields.DeployedDeviceIdentifier,
     localDeviceId,
     true);
   
   Save(objectStore);
   
   var zippedFileId = objectStore.Solution.Name + objectStore.Configuration.DeployedProjectExtension;
   // A solution named Line with extension .pkg gives Line.pkg in the temp directory, so every
   // build of that solution uses the same path.
   var zippedPath = Path.Combine(Path.GetTempPath(), zippedFileId);
   
   // remove previous file if it was not deleted
   if (File.Exists(zippedPath))
   {
    File.Delete(zippedPath);
   }

   Deploy(objectStore, zippedPath);

   var externalFileManifest = new ExternalFileManifest()
   {
    ElementType = KrcElementType.Project.ToString(),
    Action = Action.Send.ToString(),
    PreAction = Action.None.ToString(),
    PostAction = Action.None.ToString(),
    ActionParameter = zippedFileId,
    AdditionType =  ExternalFileAdditionType.TargetOutput
   };

   var result = new BuildResult(true, zippedPath, externalFileManifest);
   return result;
  }

  private static void Deploy(IObjectStore objectStore, string path)
  {
   // When invoking is required, the call re-enters itself through SynchronizeInvoke so the deploy
   // runs on the synchronizing thread.
   if (TheApplication.SynchronizeInvoke.InvokeRequired)
   {
    TheApplication.SynchronizeInvoke.Invoke(new System.Action<IObjectStore, string>(Deploy), new object[] { objectStore, path });
    return;
   }
   objectStore.Solution.Deploy(path);
  }

  private static void Save(IObjectStore objectStore)
  {
   if (TheApplication.SynchronizeInvoke.InvokeRequired)
   {
    TheApplication.SynchronizeInvoke.Invoke(new System.Action<IObjectStore>(Save), new object[] { objectStore });
    return;
   }
   // A solution that is not dirty is not saved again.
   if (objectStore.Solution.IsDirty)
   {
    objectStore.Solution.Save();
   }
  }
 }
}
