namespace BelneVel.AFApplicationCore.UnitTesting.Mocks
{
  using System;
  using System.Collections.Generic;

  using BelneVel.AFApplicationCore.Contracts;
  using BelneVel.AFApplicationCore.FileService;

  public class FileServiceMock : ComponentBase, IFileService
  {
    /// <summary>
    /// Static, so the value is shared by all instances and carries over between tests unless it is
    /// reset.
    /// </summary>
    private static List<string> files;

    private static IServiceProvider serviceProvider;

    /// <summary>
    /// Gets or sets the files.
    /// </summary>
    /// <value>The files.</value>
    public static List<string> Files
    {
      get
      {
        return files;
      }

      set
      {
        files = value;
      }
    }

    /// <summary>
    /// Gets or sets the service provider.
    /// </summary>
    /// <value>The service provider.</value>
    public static IServiceProvider ServiceProvider
    {
      get
      {
        return serviceProvider;
      }

      set
      {
        serviceProvider = value;
      }
    }

    /// <summary>
    /// Gets the files that are allowed to be accessed.
    /// Returns the configured files instead of asking the user.
    /// </summary>
    /// <param name="filter">
    ///   The file filter.
    ///   <example>"JSON Files|*.json;</example>
    /// </param>
    /// <returns>
    /// File names.
    /// </returns>
    public IFileServiceResult GetFilesFromUser(string filter)
    {
      // The filter is ignored and the configured list is returned. If the list or provider was
      // never set, null is passed through.
      return new FileServiceResult(serviceProvider, files);
    }

    /// <summary>
    /// Gets the files that are allowed to be accessed.
    /// Returns the configured files instead of asking the user.
    /// </summary>
    /// <param name="filter">
    ///   The file filter.
    ///   <example>"JSON Files|*.json;</example>
    /// </param>
    /// <param name="reason">Reason of the request. Can be displayed to the user.</param>
    /// <returns>
    /// File names.
    /// </returns>
    public IFileServiceResult GetFilesFromUser(string filter, string reason)
    {
      // Same as the other overload. The reason is ignored as well.
      return new FileServiceResult(serviceProvider, files);
    }
  }
}
