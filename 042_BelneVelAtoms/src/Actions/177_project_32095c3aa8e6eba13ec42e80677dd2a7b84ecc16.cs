namespace BelneVel.Atoms.Actions {
  using BelneVel.Atoms.Device;
  using BelneVel.Atoms.Kinematic;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing.Design;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;

  /// <summary>
  /// KC Code snippet defintion
  /// </summary>
  public interface ICodeSnippetDescription : INamedDomainObject {
    /// <summary>
    /// KC Code snippet programming language (or platform like C++)
    /// </summary>
    [Persistent, DefaultName] 
    string Language {
      // Marked DefaultName like DisplayName elsewhere.
      get;
      set;
    }

    /// <summary>
    /// KC Code snippet text code 
    /// </summary>
    [Persistent] 
    string Body {
      get;
      set;
    }

    /// <summary>
    /// List of snippet storage type
    /// </summary>
    [Persistent, DefaultValue(CodeSnippetStorageType.TextProperty)] 
    CodeSnippetStorageType StorageType {
      // DefaultValueAttribute does not assign anything; it only marks TextProperty, which is also
      // the enum's implicit 0 and therefore default(CodeSnippetStorageType). Reordering the enum
      // changes its implicit values 0, 1 and 2.
      get;
      set;
    }
  }

  /// <summary>
  /// KC command subroutine description
  /// </summary>
  [TypeConverter(typeof(GenericExpandableTypeConverter))]
  public interface ICommandSubroutineDescription : INamedDomainObject {

    /// <summary>
    /// Code snippets of subroutine
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<ICodeSnippetDescription> CodeSnippets {
      // Getter only: snippets are managed through the list.
      get;
    }

    /// <summary>
    /// List of description of subroutine parameters
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<IParameterDescription> Parameters {
      // Declares the parameters; call sites supply values through ICallParameter lists.
      get;
    }
  }

  /// <summary>
  /// KC Storage mode of code snippets saving
  /// </summary>
  public enum CodeSnippetStorageType {
    /// <summary>
    /// Code of snippet is saved directly in Studio as a text property
    /// </summary>
    TextProperty,
    /// <summary>
    /// Code of snippet is saved in external file that is stored in Studio's file branch
    /// </summary>
    FileInObjectStore,
    /// <summary>
    /// Code of snippet is saved in external file that is stored on available file system
    /// </summary>
    FileInTheFileSystem,
    Embedded = TextProperty,
    // Name used by the TreeViews code.
    Reference = 3
  };
}
