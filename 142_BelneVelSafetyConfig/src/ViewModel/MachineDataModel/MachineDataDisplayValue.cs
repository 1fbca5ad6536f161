using System;
using System.Collections.Generic;
using System.ComponentModel;

using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.Misc;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel
{/// <summary>
 /// Represents a machine data value.
 /// </summary>
 [ExcludeFromAutomaticTest]
 public class MachineDataDisplayValue : PropertyChangedNotifier, IDataErrorInfo
 {
   /// <summary>
   /// Is used to overwrite label in derived classes e.g. format enum label.
   /// </summary>
   private readonly Func<MachineDataDisplayValue, string> overwriteLabel;

   /// <summary>
   /// Is used to overwrite current value in derived classes e.g. format enum value.
   /// </summary>
   private readonly Func<MachineDataDisplayValue, string> overwriteCurrentValue;

   /// <summary>
   /// Contains the parent.
   /// </summary>
   private readonly ParameterDataObject parent;

   /// <summary>
   /// Contains flag to allow overwrite.
   /// </summary>
   private bool allowOverwrite;

   /// <summary>
   /// Initializes a new instance of the <see cref="MachineDataDisplayValue"/> class.
   /// </summary>
   /// <param name="parent">Parent Parameter.</param>
   /// <param name="originalData">Original safety data.</param>
   /// <param name="overwriteLabel">Method to overwrite label.</param>
   /// <param name="overwriteCurrentValue">Method to overwrite current value.</param>
   /// <param name="additionalInfos">Additional infos for this parameter to show in the machine data view.</param>
   public MachineDataDisplayValue(ParameterDataObject parent, IValueData originalData, Func<MachineDataDisplayValue, string> overwriteLabel, Func<MachineDataDisplayValue, string> overwriteCurrentValue, IDictionary<string, object> additionalInfos = null)
     : this(parent, originalData, null, overwriteLabel, overwriteCurrentValue, additionalInfos)
   {
   }

   /// <summary>
   /// Initializes a new instance of the <see cref="MachineDataDisplayValue"/> class.
   /// </summary>
   /// <param name="parent">Parent Parameter.</param>
   /// <param name="originalData">Original safety data.</param>
   /// <param name="newId">Uninitialized parameters do not have an id. This can be used to set an id after initialization for lookup purpose.</param>
   /// <param name="overwriteLabel">Method to overwrite label.</param>
   /// <param name="overwriteCurrentValue">Method to overwrite current value.</param>
   /// <param name="additionalInfos">Additional infos for this parameter to show in the machine data view.</param>
   public MachineDataDisplayValue(ParameterDataObject parent, IValueData originalData, string newId, Func<MachineDataDisplayValue, string> overwriteLabel, Func<MachineDataDisplayValue, string> overwriteCurrentValue, IDictionary<string, object> additionalInfos)
   {
     // Only originalData is required. Parent may be null; MetaDataAccess is then null and all
     // overwrite handling does nothing.
     if(originalData == null)
     {
       throw new ArgumentNullException("originalData");
     }

     this.parent = parent;
     this.OriginalData = originalData;
     this.NewId = newId;
     this.overwriteLabel = overwriteLabel;
     this.overwriteCurrentValue = overwriteCurrentValue;
     this.AdditionalInfos = additionalInfos;
     // Events of the original data are raised again as PropertyChanged on this wrapper:
     // ValueChanged as CurrentValue, and selected property names unchanged.
     WeakEvent.Register<MachineDataDisplayValue, EventArgs>(this, 
       e => { originalData.ValueChanged += e; },
       e => { originalData.ValueChanged -= e; }, 
       (value, args) => OnOriginalValueChanged(value, args));
     WeakEvent.Register<MachineDataDisplayValue, PropertyChangedEventHandler, PropertyChangedEventArgs>(
       this,
       h => { return (sender, e) => h(sender, e); },
       e => { originalData.PropertyChanged += e; },
       e => { originalData.PropertyChanged -= e; },
       (value, args) => OnOriginalPropertyChanged(value, args));
   }

   /// <summary>
   /// DataError provided by underlying <see cref="IDataErrorInfo"/>.
   /// </summary>
   /// <value>Error of underlying <see cref="IDataErrorInfo"/>.</value>
   public string Error
   {
     get { return this.OriginalData.Error; }
   }

   /// <summary>
   /// Gets the data error for a property, provided by underlying <see cref="IDataErrorInfo"/>.
   /// </summary>
   /// <param name="paramNotUsed">Name of the property.</param>
   /// <returns>Error of underlying <see cref="IDataErrorInfo"/>.</returns>
   public string this[string paramNotUsed]
   {
     // The property name is passed through unchanged; this wrapper adds no validation of its own.
     get { return ((IDataErrorInfo)this.OriginalData)[paramNotUsed]; }
   }

   /// <summary>
   /// Gets Additional infos.
   /// </summary>
   /// <value>Additional infos.</value>
   public IDictionary<string, object> AdditionalInfos { get; }

   /// <summary>
   /// Flag if overwrite is allowed.
   /// </summary>
   public bool AllowOverwrite
   {
     get
     {
       return this.allowOverwrite;
     }

     set
     {
       // An unchanged assignment returns early, so no PropertyChanged is raised for it.
       if(this.allowOverwrite == value)
       {
         return;
       }

       this.allowOverwrite = value;

       base.FirePropertyChanged("AllowOverwrite");
     }
   }

   /// <summary>
   /// Gets the current value.
   /// </summary>
   /// <value>current Value, formatted as defined by type.</value>
   public string CurrentValue
   {
     get
     {
       // Without a formatter the value is formatted from its type; a supplied formatter replaces
       // that formatting completely.
       if(this.overwriteCurrentValue == null)
       {
         return FormatHelpers.FormatValueData(this.OriginalData);
       }

       return this.overwriteCurrentValue(this);
     }
   }

   /// <summary>
   /// Gets a value indicating whether this instance has error.
   /// </summary>
   /// <value>Has error, provided by underlying <see cref="IDataErrorInfo"/>.</value>
   public bool HasError
   {
     get
     {
       return this.OriginalData.HasError;
     }
   }

   /// <summary>
   /// Gets the value id.
   /// </summary>
   /// <value>Id, provided by underlying <see cref="IDataErrorInfo"/>.</value>
   public string Id
   {
     get
     {
       // A non-null NewId always takes precedence over the original id, and overwrite entries are
       // stored and looked up under this resulting id.
       return this.NewId ?? this.OriginalData.Id;
     }
   }

   /// <summary>
   /// Gets or sets a value indicating whether the value is an overwritten one.
   /// </summary>
   /// <value>Whether the value is an overwritten one.</value>
   public bool IsOverwritten
   {
     get
     {
       return this.GetOverwrite() != null;
     }

     set
     {
       // Setting true without metadata changes nothing, because CreateOrSetOverwrite returns early
       // and IsOverwritten stays false.
       if(this.IsOverwritten == value)
       {
         return;
       }

       if(value)
       {
         // The overwrite starts with the present value, so switching it on does not change what is
         // displayed.
         this.CreateOrSetOverwrite(this.OriginalData.CurrentValue);
       }
       else
       {
         this.RemoveOverwrite();
       }
     }
   }

   /// <summary>
   /// Gets the data label.
   /// </summary>
   /// <value>Label, as defined by configuration.</value>
   public string Label
   {
     get
     {
       if(this.overwriteLabel == null)
       {
         return this.OriginalData.Label;
       }

       return this.overwriteLabel(this);
     }
   }

   /// <summary>
   /// Gets the Meta Data Access.
   /// </summary>
   /// <value>Interface to meta data.</value>
   public ISafetyConfigData MetaDataAccess
   {
     get { return this.parent?.MetadataAccess; }
   }

   /// <summary>
   /// Gets the new id of the parameter.
   /// </summary>
   /// <remarks>Might happen in non initialization circumstances.</remarks>
   /// <value>Id of the parameter.</value>
   public string NewId { get; }

   /// <summary>
   /// Gets the original data.
   /// </summary>
   /// <value>Original data.</value>
   public IValueData OriginalData { get; }

   /// <summary>
   /// Gets or sets the overwrite value without type information.
   /// </summary>
   /// <value>Value stored in the overwrite, formatted depending on format type.</value>
   public string OverwriteValue
   {
     get
     {
       var overwriteEntry = this.GetOverwrite();
       // Null means that no overwrite exists, not that the overwrite value is empty.
       return overwriteEntry != null ? overwriteEntry.Value : null;
     }

     set
     {
       // Assigning a value creates the overwrite when none exists, so this setter also switches
       // IsOverwritten on.
       this.CreateOrSetOverwrite(value);
     }
   }

   /// <summary>
   /// Gets a value indicating whether the value has changed since last save.
   /// </summary>
   /// <value>Indicates if the value was changed since last save.</value>
   public bool ValueHasChanged
   {
     get
     {
       return this.OriginalData.ValueHasChanged;
     }
   }

   /// <summary>
   /// ToString for debugging purpose.
   /// </summary>
   /// <returns>Id of the value.</returns>
   public override string ToString()
   {
     return "Id: " + this.Id;
   }

   /// <summary>
   /// Creates the or set overwrite.
   /// </summary>
   /// <param name="value">The value.</param>
   private void CreateOrSetOverwrite(string value)
   {
     // Without metadata or an overwrite list there is nowhere to store an overwrite, so the value
     // is left as it is.
     if(!this.MetaDataExists())
     {
       return;
     }

     var overwriteEntry = this.GetOverwrite();
     if(overwriteEntry == null)
     {
       // This is read before the assignments below, so the entry keeps the value that
       // RemoveOverwrite later restores.
       var originalValue = this.OriginalData.CurrentValue;
       overwriteEntry = this.MetaDataAccess.OverwriteEntries.Add(this.Id, value);
       overwriteEntry.OriginalValue = originalValue;
       // Assigning "0" first means the final assignment differs from the stored value whenever
       // value is not "0", even if value equals the present value.
       this.OriginalData.CurrentValue = "0";
       this.OriginalData.CurrentValue = value;
     }
     else
     {
       overwriteEntry.Value = value;
       this.OriginalData.CurrentValue = value;
     }

     // IsOverwritten and OverwriteValue depend on the overwrite list, which the original data does
     // not report, so all four names are raised here.
     base.FirePropertyChanged("CurrentValue");
     base.FirePropertyChanged("ValueHasChanged");
     base.FirePropertyChanged("IsOverwritten");
     base.FirePropertyChanged("OverwriteValue");
   }

   /// <summary>
   /// Gets the overwrite.
   /// </summary>
   /// <returns>overwrite entry if any defined, else null.</returns>
   private SafetyOverwriteEntry GetOverwrite()
   {
     return this.MetaDataExists() ? this.MetaDataAccess.OverwriteEntries.GetOverwrite(this.Id) : null;
   }

   /// <summary>
   /// Metas the data exists.
   /// </summary>
   /// <returns>whether metadata exists.</returns>
   private bool MetaDataExists()
   {
     return this.MetaDataAccess?.OverwriteEntries != null;
   }

   /// <summary>
   /// Called when [original property changed].
   /// </summary>
   /// <param name="value">Original value.</param>
   /// <param name="args">Event data.</param>
   private void OnOriginalPropertyChanged(MachineDataDisplayValue value, PropertyChangedEventArgs args)
   {
     // Only these names are forwarded; any other name, Error included, raises nothing on this
     // wrapper.
     switch(args.PropertyName)
     {
       case "HasError":
       case "Label":
       case "CurrentValue":
       case "ValueHasChanged":
       case "Id":
         {
           base.FirePropertyChanged(args.PropertyName);
           break;
         }
     }
   }

   /// <summary>
   /// Handles ValueChanged of original data. Does forward property changed event.
   /// </summary>
   /// <param name="value">Original value.</param>
   /// <param name="args">Event data.</param>
   private void OnOriginalValueChanged(MachineDataDisplayValue value, EventArgs args)
   {
     this.FirePropertyChanged(() => this.CurrentValue);
   }

   /// <summary>
   /// Removes the overwrite.
   /// </summary>
   private void RemoveOverwrite()
   {
     var overwriteEntry = this.GetOverwrite();
     if (overwriteEntry == null)
     {
       return;
     }

     // The original value is restored while the entry still exists, because after removal
     // GetOverwrite can no longer find it.
     this.OriginalData.CurrentValue = overwriteEntry.OriginalValue;
     this.MetaDataAccess.OverwriteEntries.Overwrites.Remove(overwriteEntry);

     base.FirePropertyChanged("CurrentValue");
     base.FirePropertyChanged("ValueHasChanged");
     base.FirePropertyChanged("IsOverwritten");
     base.FirePropertyChanged("OverwriteValue");
   }
 }
}
