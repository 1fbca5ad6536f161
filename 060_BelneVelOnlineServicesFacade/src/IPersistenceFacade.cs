using System;
using BelneVel.Contracts.Persistence;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.OnlineServicesFacade
{
   /// <summary>
   /// Interface to save and load device specific information (e.g. authorization tokens from the SPOC web service) 
   /// </summary>
   public interface IPersistenceFacade : IDisposable
   {
      /// <summary>
      /// Reads the data from the file.
      /// </summary>
      /// <param name="place">The place (e.g. key name or directory path).</param>
      /// <param name="name">The name (e.g. value name or file name) that identifies the data to be read.</param>
      /// <param name="maxSize">The maximal amount of data to be read.</param>
      /// <returns>The data.</returns>
      byte[] ReadFile(PersistencePlaces place, string name, int maxSize);

      /// <summary>
      /// Removes the file.
      /// </summary>
      /// <param name="place">The place (e.g. key name or directory path).</param>
      /// <param name="name">The name (e.g. value name or file name) that identifies the data to be removed.</param>
      void RemoveFile(PersistencePlaces place, string name);

      /// <summary>
      /// Writes the data into the file.
      /// </summary>
      /// <param name="place">The place (e.g. key name or directory path).</param>
      /// <param name="name">The name (e.g. value name or file name) that identifies the data to be written.</param>
      /// <param name="data">The data.</param>
      void WriteFile(PersistencePlaces place, string name, byte[] data);
   }
}
