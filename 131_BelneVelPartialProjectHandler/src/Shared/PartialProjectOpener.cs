/*
 * Opens a partial project in an object store through a temporary copy of the file, so the given
 * file is never edited, and deletes that copy on dispose. OpenWorkingProjectFile uses the store
 * passed in, or else creates one through the object store manager and copies the project extension
 * from the store registered in the service provider. Dispose closes any open solution before it
 * deletes the temporary file.
 */
using System;
using System.IO;
using Syritia.ObjectStore;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.IO;
using System.Diagnostics.CodeAnalysis;
namespace BelneVel.PartialProjectHandler.Shared
{
   public class PartialProjectOpener : IDisposable
   {
      private readonly IObjectStoreManager objectStoreManager;
      private readonly IServiceProvider serviceProvider;
      private IObjectStore partialProjectObjectStore;
      private FileInfo workingProjectFileName;

      public PartialProjectOpener(IServiceProvider serviceProvider)
      {
         if (serviceProvider == null)
         {
            throw new ArgumentNullException("serviceProvider");
         }
         this.serviceProvider = serviceProvider;
         // The manager is null if the service provider has none registered; it is used only when
         // no store is passed to OpenWorkingProjectFile.
         objectStoreManager = serviceProvider.GetService(typeof(IObjectStoreManager)) as IObjectStoreManager;
      }

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      protected bool IsDisposed { get; private set; }

      public IObjectStore OpenWorkingProjectFile(IObjectStore partialProject, string fileName)
      {
         partialProjectObjectStore = partialProject;
         if (partialProjectObjectStore == null)
         {
            // The new store takes the extension of the service-provided store so that it handles
            // the same project file type.
            var partFunctionObjectstore = serviceProvider.GetService(typeof(IObjectStore)) as IObjectStore;
            partialProjectObjectStore = objectStoreManager.Create();
            if (partialProjectObjectStore != null && partFunctionObjectstore != null)
            {
               partialProjectObjectStore.Configuration.ProjectExtension = partFunctionObjectstore.Configuration.ProjectExtension;
            }
         }
         // Closes a solution already open in this store before the working copy is opened.
         CloseSolution();

         //Create a working file
         workingProjectFileName = new FileInfo(fileName).CopyTo(Path.ChangeExtension(Path.GetTempFileName()
                                                             , partialProjectObjectStore.Configuration.ProjectExtension), true);

         // Opens the temporary copy, so edits made through the returned store reach only that
         // file; the copy gets the store's project extension and overwrites any file of that name.
         partialProjectObjectStore.Solution.Open(workingProjectFileName.FullName);
         return partialProjectObjectStore;
      }

      protected virtual void Dispose(bool disposing)
      {
         if (!IsDisposed)
         {
            // Set before cleanup, so repeated Dispose calls do nothing.
            IsDisposed = true;
            if (disposing)
            {
               CloseSolution();
               if (workingProjectFileName != null)
               {
                  // Only the most recent working copy is deleted; the field is cleared afterwards.
                  FileExtended.DeleteIfExisting(workingProjectFileName.FullName);
                  workingProjectFileName = null;
               }
            }
         }
      }

      private void CloseSolution()
      {
         if (partialProjectObjectStore != null && partialProjectObjectStore.Solution.IsOpen)
         {
            partialProjectObjectStore.Solution.Close();
         }
      }
   }
}
