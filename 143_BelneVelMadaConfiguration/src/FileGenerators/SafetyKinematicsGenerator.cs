/*
 * Generates the safety-kinematics file tree through the machine-config generator service and
 * registers every file in it with the mada file model. The tree is walked recursively. Each file
 * gets a manifest whose target path is built from the folder names above it, with top-level
 * "CONFIG" and "KRC" folders mapped to the controller drives of those names. Nothing is generated
 * when the service reports that it is not required.
 */
using System;
using System.IO;
using Landalia.MachineConfig.Generators;
using Landalia.MachineConfig.Model;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Parsing;


namespace BelneVel.MadaConfiguration.FileGenerators
{
   public class SafetyKinematicsGenerator : MadaFileGenerator
   {
      private readonly IControllerGenerationContext generationContext;
      private readonly IMachineConfigFilesGeneratorService generatorService;
      private readonly IMadaFileModel madaFileModel;


      public SafetyKinematicsGenerator(IControllerGenerationContext generationContext,
                                       IMachineConfigFilesGeneratorService generatorService,
                                       IMadaFileModel madaFileModel)
      {
         this.generationContext = generationContext;
         this.generatorService  = generatorService;
         this.madaFileModel     = madaFileModel;
      }


      public virtual void GenerateMadaFiles()
      {
         if(!(generatorService.IsSafetyKinematicsGenerationRequired(generationContext)))
            return;
         
         var dataTree = generatorService.GenerateSafetyKinematics(generationContext);

         // An empty parent path marks the root, whose folder names get the drive mapping in
         // AddFiles.
         AddFiles(dataTree, String.Empty);
      }


      /// <summary>
      /// Files are added before descending into subfolders, so a folder's own files precede those
      /// of its children in the model.
      /// </summary>
      private void AddFiles(DirectoryData dir, String parentPath)
      {
         foreach (var fileData in dir.Files)
         {
            // Each blob takes a freshly opened read stream of the file content. A root-level file
            // gets just its name as the target, since combining with an empty path leaves the name
            // unchanged.
            var blobFile = new BlobFile(fileData.Content.OpenRead())
                           {
                              Manifest = new ExternalFileManifest
                                         {
                                            ElementType    = "Config",
                                            ActionParameter = Path.Combine(parentPath, fileData.Name),
                                            AdditionType   = ExternalFileAdditionType.CopyOverrideIfExistsAndCreateFolder,
                                         },
                           };
            this.madaFileModel.AddFile(blobFile);
         }

         foreach (var subDir in dir.Directories)
         {
            string subDirPath;
            // Only first-level folders are mapped, matched case-insensitively. For example,
            // root/config/User/a.xml targets "Config:\User\a.xml", and root/Other/a.xml targets
            // "Other\a.xml".
            if (String.IsNullOrEmpty(parentPath))
            {
               if ("CONFIG".Equals(subDir.Name, StringComparison.CurrentCultureIgnoreCase))
                  subDirPath = "Config:\\";
               else if ("KRC".Equals(subDir.Name, StringComparison.CurrentCultureIgnoreCase))
                  subDirPath = "KRC:\\";
               else
                  subDirPath = subDir.Name + "\\";
            }
            else
               subDirPath = Path.Combine(parentPath, subDir.Name);

            AddFiles(subDir, subDirPath);
         }
      }
   }
}
