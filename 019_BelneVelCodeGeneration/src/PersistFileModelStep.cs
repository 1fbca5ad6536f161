/*
 * Build step that writes the file model through the given provider. It records the written paths
 * in the build context under "ProcessFiles", lowercased with the invariant culture, so "Src/A.cs"
 * is stored as "src/a.cs".
 */
namespace BelneVel.CodeGeneration
{
 using System;
 using System.Linq;
 using BelneVel.AtomsServices.Interfaces.CodeGeneration;
 using BelneVel.CodeGeneration.Contracts;
 using BelneVel.CodeGeneration.Model;
 using BelneVel.CodeGeneration.Properties;

 public class PersistFileModelStep : IBuildStep
 {
  private readonly IFileModelWrapperProvider fileModelWrapperProvider;

  public PersistFileModelStep(IFileModelWrapperProvider fileModelWrapperProvider)
  {
   this.fileModelWrapperProvider = fileModelWrapperProvider;
  }

  public int PrecentualWeight
  {
   get
   {
    return 0;
   }
  }

  public override string ToString()
  {
    return "Persist file model";
  }

  public BuildContext Context { get; set; }

  public string Title
  {
   get
   {
    return Resources.PersistingFileModel;
   }
  }

  public string Message { get; private set; }

  public void Run(IBuildRun buildRun)
  {
   // Without a provider nothing is written and no ProcessFiles entry is added to the context.
   if (fileModelWrapperProvider != null)
   {
    var filesWritten = fileModelWrapperProvider.WriteAndGetAll().Select(f => f.ToLowerInvariant()).ToList();
    Context.Add("ProcessFiles", filesWritten);
   }
  }
 }
}
