/*
 * Loads one shared dictionary of default styles per process, merges it into the application's
 * resources when an instance is created, and removes it again when that instance is disposed.
 */
using System;
using System.Windows;

namespace BelneVel.Technology
{
  public class InlineFormResources : IDisposable
  {
    #region Private fields

    private static readonly ResourceDictionary resourceDictionary;

    private bool disposed;

    #endregion

    #region Constructors

    static InlineFormResources()
    {
      resourceDictionary = Application.LoadComponent(new Uri("BelneVel.Technology;Component/Resources/DefaultStyles.xaml", UriKind.Relative)) as ResourceDictionary;
    }

    public InlineFormResources()
    {
      Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
    }

    #endregion

    #region Public methods

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region Protected methods

    protected virtual void Dispose(bool disposing)
    {
      if (!disposed)
      {
        if (disposing)
        {
          // Every instance adds the same static dictionary, so each Dispose removes one merged
          // entry. The flag below is set either way, which makes later Dispose calls do nothing.
          Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
        }
      }

      disposed = true;
    }

    #endregion
  }
}
