/*
 * Holds the seven values that say how an external file is added: element type, action, action
 * parameter, pre- and post-action, subcategory and addition type. It can be serialized both as a
 * data contract and with the binary serializer. Each property setter returns early when the value
 * is unchanged; otherwise it stores the value and raises PropertyChanged through
 * FirePropertyChangedEvent. Equality, hashing and Clone all work over the same seven values, so
 * two instances with equal fields count as equal. The constructors write the fields directly, so
 * the setters' slash normalization and addition-type check only apply to later assignments.
 */
namespace BelneVel.Atoms.Device {
    using System;
    using System.Runtime.Serialization;
    using BelneVel.Atoms.Kinematic;
    using System.ComponentModel;

    /// <summary>
    /// Manifest for an external file.
    /// </summary>
    /// <remarks>
    /// The interpretation of the information needed for file composition has to be done
    /// by the using application.
    /// </remarks>
    [Serializable]
    [DataContract(Namespace = "BelneVel.Atoms")]
    [TypeConverter(typeof(GenericExpandableTypeConverter))]
    public class ExternalFileManifest : ICloneable, INotifyPropertyChanged {

        //Action, ActionParameter, PreAction, PostAction, AdditionType, SubCategory

        private string action;
        private string actionParameter;
        private ExternalFileAdditionType additionType;
        private string elementType;
        private string postAction;
        private string preAction;
        private string subCategory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalFileManifest"/> class.
        /// </summary>
        /// <remarks>
        /// Adds a external file to the root directory of the commission.
        /// </remarks>
        public ExternalFileManifest() : this("File", "Copy", null, null, null, null, ExternalFileAdditionType.None) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalFileManifest"/> class.
        /// </summary>
        /// <remarks>
        /// Adds a external file to the root directory of the commission.
        /// </remarks>
        /// <param name="elementType"></param>
        /// <param name="action"></param>
        /// <param name="actionParameter"></param>
        /// <param name="preAction"></param>
        /// <param name="postAction"></param>
        /// <param name="subCategory"></param>
        public ExternalFileManifest(string elementType, string action, string actionParameter, string preAction, string postAction, string subCategory) : this(elementType, action, actionParameter, preAction, postAction, subCategory, ExternalFileAdditionType.None) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalFileManifest"/> class.
        /// </summary>
        /// <param name="elementType"></param>
        /// <param name="action"></param>
        /// <param name="actionParameter"></param>
        /// <param name="preAction"></param>
        /// <param name="postAction"></param>
        /// <param name="subCategory"></param>
        /// <param name="additionType"></param>
        public ExternalFileManifest(string elementType, string action, string actionParameter, string preAction, string postAction, string subCategory, ExternalFileAdditionType additionType) {
            // Writing the fields directly means no PropertyChanged event fires, ActionParameter
            // keeps its slashes, and a Manual plus Automatic addition type is stored without the
            // check the setter performs. The parameterless constructor ends up here with "File",
            // "Copy", four nulls and ExternalFileAdditionType.None.
            this.elementType = elementType;
            this.action = action;
            this.actionParameter = actionParameter;
            this.preAction = preAction;
            this.postAction = postAction;
            this.subCategory = subCategory;
            this.additionType = additionType;
        }

        ///<summary>
        /// Raised when the value of a property has changed.
        ///</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// IsRequired makes DataContractSerializer reject data that lacks this member; Action,
        /// AdditionType and ElementType are required, while the other members may be absent.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Action {
            get {
                return this.action;
            }
            set {
                // String == compares ordinally and case-sensitively, so assigning "copy" over
                // "Copy" stores the new value and raises the event.
                if (this.action == value) {
                    return;
                }
                this.action = value;
                this.FirePropertyChangedEvent("Action");
            }
        }

        [DataMember()]
        public string ActionParameter {
            get {
                return this.actionParameter;
            }
            set {
                //Replace all slashes in the first word with backslashes.
                string newValue = value;
                // Once either prefix matches, every slash in the whole string is replaced, not
                // only those after the prefix. For example, "krc:/R1/Prog" matches "KRC:"
                // regardless of case and becomes "krc:\R1\Prog"; "C:/x" matches neither prefix and
                // is kept as it is.
                newValue = ReplaceSlashsOnPrefix("KRC:", newValue);
                newValue = ReplaceSlashsOnPrefix("Config:", newValue);

                // The comparison runs on the normalized value, so assigning "Config:a/b" while
                // "Config:a\b" is stored changes nothing and raises no event.
                if (this.actionParameter == newValue) {
                    return;
                }
                this.actionParameter = newValue;
                this.FirePropertyChangedEvent("ActionParameter");
            }
        }

        /// <summary>
        /// Returns null for null input. The prefix match is ordinal and ignores case.
        /// </summary>
        private static string ReplaceSlashsOnPrefix(string prefix, string value) {
            if (value != null && value.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) {
                return value.Replace("/", "\\");
            }
            return value;
        }

        [DataMember(IsRequired = true)]
        public ExternalFileAdditionType AdditionType {
            get {
                return this.additionType;
            }
            set {
                if (this.additionType == value) {
                    return;
                }
                // Rejects any value where both the Manual and Automatic bits are set; either bit
                // alone, or neither, is accepted. The check runs after the equality test, so
                // assigning the value already stored never throws.
                if ((value & (ExternalFileAdditionType.Manual | ExternalFileAdditionType.Automatic)) == (ExternalFileAdditionType.Manual | ExternalFileAdditionType.Automatic)) {
                    throw new ArgumentOutOfRangeException("AdditionType", "The type has to be either Automatic or Manual");
                }
                this.additionType = value;
                this.FirePropertyChangedEvent("AdditionType");
            }
        }

        [DataMember(IsRequired = true)]
        public string ElementType {
            get {
                return this.elementType;
            }
            set {
                if (this.elementType == value) {
                    return;
                }
                this.elementType = value;
                this.FirePropertyChangedEvent("ElementType");
            }
        }

        [DataMember()]
        public string PostAction {
            get {
                return this.postAction;
            }
            set {
                if (this.postAction == value) {
                    return;
                }
                this.postAction = value;
                this.FirePropertyChangedEvent("PostAction");
            }
        }

        [DataMember()]
        public string PreAction {
            get {
                return this.preAction;
            }
            set {
                if (this.preAction == value) {
                    return;
                }
                this.preAction = value;
                this.FirePropertyChangedEvent("PreAction");
            }
        }

        [DataMember()]
        public string SubCategory {
            get {
                return this.subCategory;
            }
            set {
                if (this.subCategory == value) {
                    return;
                }
                this.subCategory = value;
                this.FirePropertyChangedEvent("SubCategory");
            }
        }

        /// <summary>
        /// Casting to object avoids recursing into this operator. Two nulls are equal; a null and a
        /// non-null are not.
        /// </summary>
        public static bool operator ==(ExternalFileManifest left, ExternalFileManifest right) {
            if ((object)left != null) {
                return left.Equals(right);
            } else {
                return (object)right == null;
            }
        }

        public static bool operator !=(ExternalFileManifest left, ExternalFileManifest right) {
            return !(left == right);
        }

        /// <summary>
        /// The as-cast turns any non-manifest argument into null, which the typed overload answers
        /// with false.
        /// </summary>
        public override bool Equals(object obj) {
            return this.Equals(obj as ExternalFileManifest);
        }

        public bool Equals(ExternalFileManifest obj) {
            if ((object)obj == null) {
                return false;
            }
            // Compares all seven values through their properties, with ordinal string comparison,
            // which matches how the setters detect changes.
            return (this.ElementType == obj.ElementType
                && this.Action == obj.Action
                && this.ActionParameter == obj.ActionParameter
                && this.PostAction == obj.PostAction
                && this.PreAction == obj.PreAction
                && this.SubCategory == obj.SubCategory
                && this.AdditionType == obj.AdditionType
                );
        }

        public override int GetHashCode() {
            // XORs the hashes of the same seven values that Equals compares, with null strings
            // contributing 0, so equal manifests hash alike. Because the properties are mutable,
            // the hash changes when any of them is set.
            return this.AdditionType.GetHashCode()
                ^ (this.ElementType != null ? this.ElementType.GetHashCode() : 0)
                ^ (this.Action != null ? this.Action.GetHashCode() : 0)
                ^ (this.ActionParameter != null ? this.ActionParameter.GetHashCode() : 0)
                ^ (this.PostAction != null ? this.PostAction.GetHashCode() : 0)
                ^ (this.PreAction != null ? this.PreAction.GetHashCode() : 0)
                ^ (this.SubCategory != null ? this.SubCategory.GetHashCode() : 0)
                ;
        }

        public override string ToString() {
            if (!String.IsNullOrEmpty(this.SubCategory)) {
                // The doubled braces print literal braces, and the escaped backslash prints a
                // single one. For example, ElementType "File", SubCategory "Sub", Action "Copy",
                // ActionParameter null and AdditionType None give "{ExternalFileManifest
                // File\Sub:Copy() - None}"; a null argument formats as empty text.
                return String.Format("{{ExternalFileManifest {0}\\{4}:{1}({2}) - {3}}}", this.ElementType, this.Action, this.ActionParameter, this.AdditionType, this.SubCategory);
            }
            return String.Format("{{ExternalFileManifest {0}:{1}({2}) - {3}}}", this.ElementType, this.Action, this.ActionParameter, this.AdditionType);
        }

        public object Clone() {
            // Passes the current values through the full constructor, so the copy is equal to the
            // original but starts with no PropertyChanged subscribers and skips the setter checks.
            return new ExternalFileManifest(this.ElementType, this.Action, this.ActionParameter, this.PreAction, this.PostAction, this.SubCategory, this.AdditionType);
        }

        ///<summary>
        /// Trigger the event that a given property has changed its value.
        ///</summary>
        ///<param name="propertyName">Name of the property</param>
        private void FirePropertyChangedEvent(string propertyName) {
            // With no subscribers the event field is null, and the change is not announced.
            if (PropertyChanged != null) {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }

}
