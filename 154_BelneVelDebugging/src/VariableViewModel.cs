/*
 * Presents one VariableReference as bindable properties (name, path, group, icon and display
 * value) plus a list of child component view models. The constructor subscribes to the reference's
 * value, type and state events. Each handler raises change notifications for the properties that
 * depend on that event, and a value change also rebuilds the components. Renaming or moving goes
 * through ChangeVariable, which sends a cloned description to the variable service, or removes the
 * variable when the new name is empty. Dispose unsubscribes from the same three events.
 */
namespace BelneVel.Debugging
{
  using JetBrains.Annotations;
  using BelneVel.CoreUtil;
  using BelneVel.CoreUtil.Windows;
  using BelneVel.Debugging.CodeCompletion;
  using BelneVel.Debugging.Grid;
  using BelneVel.Debugging.Properties;
  using BelneVel.Debugging.Watch;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.ObjectModel;
  using System;
  using System.Collections;
  using System.Collections.ObjectModel;
  using System.Linq.Expressions;
  using System.Windows.Controls;
  using System.Windows.Media;
  using System.Windows.Media.Imaging;
  using Controls.CodeCompletion;
  using Resources;

  public class VariableViewModel : InsertionHandler, IComponentParent, IDeletableItem, IDisposable
  {
    private readonly ObservableCollection<ComponentViewModel> components;
    private bool disposed;
    private bool loadAll;

    public VariableViewModel([NotNull] VariableReference variableReference, IDispatcher dispatcher, VariableServiceViewModel parentModel)
      : base(parentModel)
    {
      this.VariableReference = variableReference ?? throw new ArgumentNullException(nameof(variableReference));
      this.components = new ObservableCollection<ComponentViewModel>();
      this.Dispatcher = dispatcher;
      this.VariableReference.ValueChanged += this.OnValueChanged;
      this.VariableReference.TypeChanged += this.OnTypeChanged;
      this.VariableReference.StateChanged += this.OnStateChanged;
      // The components are built once here from the current value; afterwards only value changes
      // and LoadAll writes rebuild them.
      this.UpdateComponents();
    }

    public string Name
    {
      get => this.VariableReference != null ? this.VariableReference.Description.Name : string.Empty;
      // The current Path is kept, and an empty name removes the variable rather than renaming it.
      set => this.ChangeVariable(value, this.Path);
    }

    public bool LoadAll
    {
      get
      {
        return loadAll;
      }

      set
      {
        // The components are rebuilt on every write, even when the value does not change.
        loadAll = value;
        UpdateComponents();
      }
    }

    public void Delete()
    {
      if (this.VariableReference != null)
      {
        // The child components are cleared before the variable is handed to the service for
        // removal.
        this.Components.Clear();
        VariableService.RemoveVariable(this.VariableReference);
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public ObservableCollection<ComponentViewModel> Components => this.components;

    public IDispatcher Dispatcher { get; private set; }

    public string GroupName
    {
      get => this.VariableReference != null ? this.VariableReference.Description.Group : string.Empty;
      set
      {
        if (this.VariableReference == null || this.VariableReference.Description == null)
        {
          return;
        }

        // Writing the current group returns early, so no notification is raised and nothing is
        // saved.
        if (this.VariableReference.Description.Group.Equals(value))
        {
          return;
        }

        this.VariableReference.Description.Group = value;
        this.FirePropertyChanged(() => GroupName);
        // The group is persisted only after the change notification has been raised.
        this.VariableService.Save();
      }
    }

    public ImageSource ImageSource
    {
      get
      {
        VariableState state = this.VariableReference.State;
        // Both error states override the type icon; every other state uses the icon chosen by
        // GetImageFromType.
        if (state == VariableState.VariableNotExists || state == VariableState.UnknownError)
        {
          return Icons.Error;
        }

        return GetImageFromType();
      }
    }

    public string Path
    {
      get
      {
        if (this.VariableReference == null)
        {
          return string.Empty;
        }

        return this.VariableReference.Description.Path;
      }

      set => this.ChangeVariable(this.Name, value);
    }

    public object Value
    {
      get
      {
        object value = this.VariableReference.Value;
        switch (this.VariableReference.State)
        {
          case VariableState.NotInitialized:
            return string.Empty;

          case VariableState.VariableNotExists:
            return Properties.Resources.DataDoesNotExist;

          case VariableState.DataNotAvailable:
            // Only a non-empty string value is appended, so "abc" shows as "<DataNotAvailable
            // text> (abc)". A number gives null from "value as string" and shows the resource text
            // alone.
            if (value == null || string.IsNullOrEmpty(value as string))
            {
              return Properties.Resources.DataNotAvailable;
            }

            return string.Format("{0} ({1})", Properties.Resources.DataNotAvailable, value);

          case VariableState.UnknownError:
            return this.VariableReference.ErrorDescription;
          default:
            return GetValue(value);
        }
      }
    }

    public bool ValueAvailable
    {
      // A value counts as available only in the Read state, not in NotInitialized or any error
      // state.
      get => this.VariableReference.State == VariableState.Read;
    }

    public VariableReference VariableReference { get; private set; }

    public override void Insert(TextBox targetTextBox, ICompletionItem itemToInsert, IInsertionHandler defaultHandler)
    {
      // Completion items of any other type are ignored.
      if (!(itemToInsert is CompletionItemBase completionItem))
      {
        return;
      }

      IKrlModule module = completionItem.Module;

      // For a Dat module the path is built from the module name, so a module "CONFIG" gives
      // "/R1/CONFIG"; for any other module type the path is empty.
      if (module.ModuleType == ModuleType.Dat)
      {
        this.ChangeVariable(completionItem.InsertionText, string.Format("/R1/{0}", module.Name));
      }
      else
      {
        this.ChangeVariable(completionItem.InsertionText, string.Empty);
      }
    }

    public void Refresh()
    {
      // ImageSource and ValueAvailable are not refreshed here; only the state, type and value
      // handlers notify them.
      this.FirePropertyChanged(() => Value);
      this.FirePropertyChanged(() => Name);
      this.FirePropertyChanged(() => Path);
      this.FirePropertyChanged(() => GroupName);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!disposed)
      {
        if (disposing)
        {
          this.VariableReference.ValueChanged -= this.OnValueChanged;
          this.VariableReference.TypeChanged -= this.OnTypeChanged;
          this.VariableReference.StateChanged -= this.OnStateChanged;
        }
      }

      // The flag is set even when disposing is false, so a later Dispose(true) will not
      // unsubscribe.
      this.disposed = true;
    }

    private static VariableDescription CloneDescription(VariableDescription reference)
    {
      // The service receives a separate description object, so the reference's current description
      // is not edited in place before the change is applied.
      return new VariableDescription(reference.Name, reference.Path, reference.Group)
      {
        DisplayName = reference.DisplayName,
        MetaData = reference.MetaData
      };
    }

    private void ChangeVariable(string newName, string newPath)
    {
      // Writing the current name and path is a no-op, with no service call and no notifications.
      if (newName == this.Name && newPath == this.Path)
      {
        return;
      }

      if (this.VariableReference == null)
      {
        return;
      }

      // An empty name removes the variable instead of changing it.
      if (string.IsNullOrEmpty(newName))
      {
        this.VariableService.RemoveVariable(this.VariableReference);
        return;
      }

      var newDescription = CloneDescription(this.VariableReference.Description);
      newDescription.Name = newName;
      newDescription.Path = newPath;
      this.VariableService.ChangeVariable(this.VariableReference, newDescription);

      this.FirePropertyChanged(() => Name);
      this.FirePropertyChanged(() => Path);
      this.FirePropertyChanged(() => ValueAvailable);
    }

    private BitmapImage GetImageFromType()
    {
      if (this.VariableReference == null)
      {
        return Icons.Field;
      }

      switch (this.VariableReference.Type)
      {
        case VariableType.None:
        case VariableType.Variable:
          return Icons.Field;
        case VariableType.Signal:
          return Icons.Signal;
        case VariableType.Expression:
          return Icons.Expression;

        default:
          // Any VariableType outside the three handled values throws.
          throw new ArgumentOutOfRangeException();
      }
    }

    private object GetValue(object value)
    {
      // Non-collections are shown as they are; a collection shows only its count, so a
      // three-element array gives "<ArrayCount text>: 3".
      if (!(value is ICollection collection))
      {
        return value;
      }

      return string.Format("{0}: {1}", Properties.Resources.ArrayCount, collection.Count);
    }

    private void OnStateChanged(object sender, EventArgs e)
    {
      this.FirePropertyChanged(() => ValueAvailable);
      this.FirePropertyChanged(() => ImageSource);
      this.FirePropertyChanged(() => Value);
    }

    private void OnTypeChanged(object sender, EventArgs e)
    {
      this.FirePropertyChanged(() => ImageSource);
    }

    private void OnValueChanged(object sender, ValueChangedEventArgs e)
    {
      this.FirePropertyChanged(() => ValueAvailable);
      this.FirePropertyChanged(() => Value);
      this.FirePropertyChanged(() => ImageSource);
      // Only value changes rebuild the components; state and type changes just refresh the icon
      // and value display.
      this.UpdateComponents();
    }

    /// <summary>
    /// Update the components.
    /// </summary>
    private void UpdateComponents()
    {
      // When called off the dispatcher thread, the method re-enters itself through the dispatcher
      // and returns, so the rebuild runs on the dispatcher thread. With no dispatcher it runs on
      // the calling thread.
      if (this.Dispatcher != null && !this.Dispatcher.CheckAccess())
      {
        this.Dispatcher.Invoke(this.UpdateComponents);
        return;
      }

      ComponentViewModel.UpdateComponents(this, this.components, VariableReference.Value);
    }
  }
}
