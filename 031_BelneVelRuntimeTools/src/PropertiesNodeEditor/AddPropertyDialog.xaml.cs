/*
 * Lets the user add a typed property to an IPropertiesNode by picking a type from Types, editing
 * PropertyName and a text Value, and confirming. Choosing a type fills Value with that type's
 * default through a reflection call to GetDefaultGeneric. The confirm button only sets
 * DialogResult, so the caller must call Commit afterwards. Commit converts the text according to
 * the chosen type and creates the property inside an OsTrans transaction, and any failure is shown
 * in a message box.
 */
namespace BelneVel.RuntimeTools.PropertiesNodeEditor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows;

    using Syritia.ObjectStore;

    using BelneVel.AFApplicationCore;
    using BelneVel.Atoms;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.AccessRights;

    /// <summary>
    /// Interaction logic for AddPropertyDialog.xaml
    /// </summary>
    public partial class AddPropertyDialog : Window, INotifyPropertyChanged
    {
        private Type selectedType;
        private string value;
        public IPropertiesNode Node { get; set; }

        public AddPropertyDialog(IPropertiesNode node)
        {
            // Preset name shown when the dialog opens; Commit does nothing if the user clears it.
            this.PropertyName = "Mada/Krc";
            this.Node = node;
            this.InitializeComponent();
            this.InitializeSupportedTypes();
            this.DataContext = this;
        }

        private void InitializeSupportedTypes()
        {
            // Starts from every type in the assembly that defines string, sorted by name; the
            // extra entries below are appended after this sorted block.
            this.Types =
                typeof(string).Assembly.GetTypes().OrderBy(t => t.Name).ToList();
            this.Types.Add(
                           Type.GetType(
                               "BelneVel.MadaConfiguration.Interfaces.SensorType, BelneVel.MadaConfiguration"));
            this.Types.Add(typeof(string[]));
            this.Types.Add(typeof(int[]));
        }

        public List<Type> Types { get; set; }

        public Type SelectedType
        {
            get { return this.selectedType; }
            set {
                this.selectedType = value;
                this.TrySetDefaultType();
            }
        }

        /// <summary>
        /// Builds GetDefaultGeneric&lt;t&gt; at run time and invokes it, giving a boxed default(t):
        /// 0 for int, False for bool, null for any class such as string. GetMethod with only a name
        /// finds public methods only, so that method must stay public.
        /// </summary>
        public object GetDefaultValue(Type t)
        {
            if (t == null)
            {
                return null;
            }

            return this.GetType()
                       .GetMethod("GetDefaultGeneric")
                       .MakeGenericMethod(t)
                       .Invoke(this, null);
        }

        public T GetDefaultGeneric<T>()
        {
            return default(T);
        }

        /// <summary>
        /// A null default, as for reference types, leaves the previous Value text untouched; value
        /// types overwrite it, e.g. picking Int32 sets Value to "0".
        /// </summary>
        private void TrySetDefaultType()
        {
            var defaultValue = this.GetDefaultValue(this.SelectedType);
            if (defaultValue != null)
            {
                this.Value = defaultValue.ToString();
            }
        }

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        public string PropertyName { get; set; }

        public string Value
        {
            get { return this.value; }
            set {
                this.value = value;
                this.FirePropertyChanged("Value");
            }
        }

        public void Commit()
        {
            if (this.SelectedType == null || string.IsNullOrEmpty(this.PropertyName))
            {
                return;
            }

            try
            {
                using (var osTrans = new OsTrans(this.Node))
                {
                    if (typeof(string) == this.SelectedType)
                    {
                        this.Node.CreateProperty(this.PropertyName, this.Value)
                            .SetMetaDataValue(
                                              "Type",
                                              this.SelectedType.FullName);
                    }
                    else if (this.SelectedType.IsEnum)
                    {
                        // Accepts a member name or numeric text, but stores the parsed value as
                        // its name string tagged as System.String, not as the enum type. An
                        // unknown name throws and ends in the message box.
                        this.Node.CreateProperty(this.PropertyName, Enum.Parse(this.SelectedType, this.Value).ToString())
                            .SetMetaDataValue("Type", typeof(string).FullName);
                    }
                    else if (typeof(string[]) == this.SelectedType)
                    {
                        // Splits on commas without trimming, so "a, b" yields "a" and " b".
                        this.Node.CreateProperty(this.PropertyName, this.Value.Split(','))
                            .SetMetaDataValue(
                                              "Type",
                                              this.SelectedType.FullName);
                    }
                    else if (typeof(int[]) == this.SelectedType)
                    {
                        // Each comma-separated piece goes through int.Parse: "1,2" becomes {1, 2},
                        // while an empty piece, as in "1,,2", throws FormatException.
                        this.Node.CreateProperty(
                                                 this.PropertyName,
                                                 Array.ConvertAll<string, int>(this.Value.Split(','), int.Parse))
                            .SetMetaDataValue("Type", this.SelectedType.FullName);
                    }
                    else
                    {
                        // Needs a public parameterless constructor, which value types always have;
                        // the instance is only the initial value before the parsed text replaces
                        // it. Only this branch grants access rights for the catalog editor.
                        var defaultValue = Activator.CreateInstance(this.SelectedType);
                        var property = this.Node.CreateProperty(
                                                                this.PropertyName,
                                                                defaultValue);
                        TheApplication.GetService<IAccessRightsManager>()
                            .SetAccessRightsForTool(
                                                    property,
                                                    KnownTools.CatalogEditor,
                                                    AccessRights.Unrestricted,
                                                    AccessRights.ConfigureExperts);
                        // Needs a conversion from string, e.g. "42" with Int32 gives 42; a failed
                        // conversion throws after the property already exists in the open
                        // transaction.
                        var value = Convert.ChangeType(this.Value, this.SelectedType);
                        if (value != null)
                        {
                            property.Value = value;
                            property.SetMetaDataValue("Type", this.SelectedType.FullName);
                        }
                    }

                    // Reached only when no step threw; an exception leaves the using block without
                    // EndUpdate.
                    osTrans.EndUpdate();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
       }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
