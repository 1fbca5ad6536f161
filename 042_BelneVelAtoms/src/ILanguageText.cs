namespace BelneVel.Atoms
{
	using BelneVel.Atoms.Path;
	using Syritia.ObjectStore.DomainObjects;


  /// <summary>
  /// KC language text model.
  /// </summary>
  public interface ILanguageText : IDomainObject
  {
    /// <summary>
    /// Language key
    /// </summary>
    [Persistent]
    string LanguageKey {
      // Each entry pairs one language key with its text; the Descriptions lists on named objects
      // hold them.
      get;
      set;
    }

    /// <summary>
    /// Text value
    /// </summary>
    [Persistent]
    string Text {
      get;
      set;
    }
  }
}
