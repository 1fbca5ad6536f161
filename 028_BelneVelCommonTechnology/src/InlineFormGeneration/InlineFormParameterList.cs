/*
 * Builds the inline-form parameter list from one to three GenericStructure objects: it collects
 * the properties marked visible in the parameter list, groups them by index, sorts groups and
 * properties by number, and creates one InlineFormGroup per group with one field per property,
 * chosen by the property's type. Both public InitializeFrom overloads reset the two field-key maps
 * and pass a dictionary of group index to (structure, position-to-property) into the private
 * InitializeFrom. Those maps tie each created field's key to its PropertyInfo and owning
 * structure, so OnChangedCore can write an edited value back into the structure before handing the
 * change to the group. UpdateFrom clears and rebuilds the list, and CreateXml needs at least one
 * group to exist.
 */
namespace BelneVel.Common.Technology.InlineFormGeneration
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using System.Text;

	using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
	using BelneVel.Common.Technology.Krl;
	using BelneVel.Common.Technology.Krl.Attributes;
	using BelneVel.Common.Technology.TechHandler2;

	using PropertyInfos = System.Collections.Generic.KeyValuePair<BelneVel.Common.Technology.Krl.GenericStructure, System.Collections.Generic.Dictionary<int, System.Reflection.PropertyInfo>>;

	/// <summary>
	/// This class represents the whole parameter list.
	/// In this list parameters of same tool/workpiece or base can be grouped.
	/// data represents one tool/workpiece or base.
	/// </summary>
	public class InlineFormParameterList
	{
		/// <summary>
		/// Shared with every group and field created here; used to test visibility, refresh the
		/// visible list and close it.
		/// </summary>
		private readonly InlineFormGenerator generator;
		private readonly ResourceProvider resources;
		/// <summary>
		/// Field key to the structure instance that field edits; null until an InitializeFrom
		/// overload has run, and filled alongside fieldIdToPropertyInfoMap under the same key.
		/// </summary>
		private Dictionary<string, GenericStructure> fieldIdToGroupMap;
		/// <summary>
		/// Field key to the property that field shows; each Add* method adds one entry here and one
		/// in fieldIdToGroupMap, so the two maps stay in step.
		/// </summary>
		private Dictionary<string, PropertyInfo> fieldIdToPropertyInfoMap;

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="InlineFormParameterList"/> class.
		/// </summary>
		/// <param name="resources">The translator of the inlineform.</param>
		/// <param name="generator">The parent for the visibeleparameterlist.</param>
		internal InlineFormParameterList(ResourceProvider resources, InlineFormGenerator generator)
		{
			this.resources = resources;
			this.generator = generator;
			this.Children = new List<InlineFormGroup>();
			// A fresh GUID string per instance; the parameter list button writes it as the
			// ParamListHandle that identifies this list.
			this.Key = Guid.NewGuid().ToString();
		}

		#endregion Constructors and Destructors

		#region Properties

		/// <summary>
		/// Gets or sets the unique key.
		/// </summary>
		internal string Key
		{
			get;
			private set;
		}

		/// <summary>
		/// Depends on the current group count, so it names the group that would be added next: with
		/// two groups it yields "Group3".
		/// </summary>
		private string DefaultGroupName
		{
			get
			{
				return string.Format("Group{0}", this.Children.Count + 1);
			}
		}

		private List<InlineFormGroup> Children { get; set; }

		#endregion Properties

		#region Public Properties

		/// <summary>
		/// Gets a value indicating whether this parameter list is visible.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				// Compares references, so the list counts as visible only when the generator
				// reports this very instance.
				return this.generator.GetVisibleParameterList() == this;
			}
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Adds a Group with the Label='DefaultGroupN' to the paramterlist.
		/// </summary>
		/// <returns>The new group.</returns>
		///  <exception cref="ApplicationException">There were to many inlineformgroups initialized.</exception>
		public InlineFormGroup AddGroup()
		{
			string groupKey = this.DefaultGroupName;
			return this.AddGroup(groupKey);
		}

		/// <summary>
		/// Adds a Group to the parameterlist.
		/// </summary>
		/// <exception cref="IndexOutOfRangeException">There are already the maximum of groups inlineform groups in this parameterlist.</exception>
		/// <param name="key">The key of the group.</param>
		/// <returns>The new group.</returns>
		public InlineFormGroup AddGroup(string key)
		{
			// A null or empty key falls back to the default name, so every group gets a key.
			if (string.IsNullOrEmpty(key))
			{
				key = this.DefaultGroupName;
			}

			// Count above 2 means three groups already exist, so a fourth throws
			// IndexOutOfRangeException.
			if (this.Children.Count > 2)
			{
				throw new IndexOutOfRangeException("There are already three groups! You cannot add a fourth group!");
			}

			var group = new InlineFormGroup(true, this.resources, this.generator)
			{
				Key = key
			};

			// Groups keep insertion order, which CreateXml and GetGroup(int) rely on.
			this.Children.Add(group);
			return group;
		}

		/// <summary>
		/// Gets the group of the paramterlist with the given key.
		/// </summary>
		/// <param name="key">The key of the group.</param>
		/// <returns>The group with the given key.</returns>
		public InlineFormGroup GetGroup(string key)
		{
			if (string.IsNullOrEmpty(key))
			{
				throw new ArgumentException("Parameter must not be null or empty!", "key");
			}

			// Linear search returning the first match; AddGroup does not reject duplicate keys, so
			// a later group with the same key is never found here.
			foreach (InlineFormGroup group in this.Children)
			{
				if (group.Key == key)
				{
					return group;
				}
			}

			throw new ArgumentException("Group with given name '" + key + "' does not exist!", "key");
		}

		/// <summary>
		/// Gets the group of the paramterlist with the given index.
		/// </summary>
		/// <param name="index">The given index by the user.</param>
		/// <returns>The group with the given index.</returns>
		public InlineFormGroup GetGroup(int index)
		{
			// The upper bound is checked first; both out-of-range cases throw
			// ArgumentOutOfRangeException carrying the bad index.
			if (this.Children.Count <= index)
			{
				throw new ArgumentOutOfRangeException("index", index, string.Format("There is no group with index '{0}'!", index));
			}

			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, string.Format("The index '{0}' must not be less then zero!", index));
			}

			return this.Children[index];
		}

		/// <summary>
		/// Initializes this list and the children, which are contained by this list.
		/// </summary>
		/// <param name="data">The data containing the parameters.</param>
		/// <exception cref="ArgumentNullException">The 'data' is null.</exception>
		/// <exception cref="ArgumentException">There must be at least one struct in data. -or- For usability reasons, we do support just 3 groups.</exception>
		public void InitializeFrom(params GenericStructure[] data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			// Accepts one to three structures, matching the three-group limit of AddGroup.
			if (data.Length < 1)
			{
				throw new ArgumentException("There must be at least one struct in data.", "data");
			}

			if (data.Length > 3)
			{
				throw new ArgumentException("For usability reasons, we do support just 3 groups.", "data");
			}

			// New maps on every call, so entries from an earlier initialization are dropped.
			this.fieldIdToPropertyInfoMap = new Dictionary<string, PropertyInfo>();
			this.fieldIdToGroupMap = new Dictionary<string, GenericStructure>();
			var parametersInGroups = new Dictionary<int, PropertyInfos>(3);
			// Here the group index is the structure's position in data, not the attribute's Group
			// value.
			for (int i = 0; i < data.Length; i++)
			{
				GenericStructure genericStructure = data[i];
				var propertyInfoPositions = new Dictionary<int, PropertyInfo>(6);
				foreach (KeyValuePair<IsVisibleInParaListAttribute, PropertyInfo> groupParamAttribute in genericStructure.GetPropertiesVisibleInParameterList())
				{
					var currentAttribute = groupParamAttribute.Key;
					// Only attributes with Group 0 are taken; if two properties share a position,
					// the first one enumerated wins and the other is skipped.
					if (currentAttribute.Group == 0 && !propertyInfoPositions.ContainsKey(currentAttribute.Position))
					{
						propertyInfoPositions.Add(currentAttribute.Position, groupParamAttribute.Value);
					}
				}
				// A structure with no such property gets no entry, so its index is skipped: with
				// three structures where the second has none, groups 0 and 2 are built and labels
				// and pictures use indices 0 and 2.
				if (propertyInfoPositions.Count > 0)
				{
					parametersInGroups.Add(i, new PropertyInfos(genericStructure, propertyInfoPositions));
				}
			}

			this.InitializeFrom(parametersInGroups);
		}

		/// <summary>
		/// Initializes this list and the children, which are contained by this list.
		/// </summary>
		/// <param name="data">The data containing the parameters.</param>
		/// <exception cref="ArgumentNullException">The 'data' is null.</exception>
		public void InitializeFrom(GenericStructure data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			this.fieldIdToPropertyInfoMap = new Dictionary<string, PropertyInfo>();
			this.fieldIdToGroupMap = new Dictionary<string, GenericStructure>();
			var parametersInGroups = new Dictionary<int, PropertyInfos>(3);
			// With a single structure the grouping comes from each attribute's Group value, and
			// all groups point at the same structure.
			foreach (KeyValuePair<IsVisibleInParaListAttribute, PropertyInfo> groupParamAttribute in data.GetPropertiesVisibleInParameterList())
			{
				Dictionary<int, PropertyInfo> propertyDictionary;
				if (parametersInGroups.ContainsKey(groupParamAttribute.Key.Group))
				{
					propertyDictionary = parametersInGroups[groupParamAttribute.Key.Group].Value;
				}
				else
				{
					propertyDictionary = new Dictionary<int, PropertyInfo>(6);
					parametersInGroups.Add(groupParamAttribute.Key.Group, new PropertyInfos(data, propertyDictionary));
				}

				// Dictionary.Add throws ArgumentException if two properties in the same group
				// share a position.
				propertyDictionary.Add(groupParamAttribute.Key.Position, groupParamAttribute.Value);
			}

			foreach (var keyValuePair in parametersInGroups)
			{
				if (parametersInGroups.Keys.Count < 1)
				{
					throw new InvalidOperationException("There is no parameter in inlineFormGroup number " + keyValuePair.Key + ". Please use the 'IsVisibleInParameterListAttribute'.");
				}
			}

			this.InitializeFrom(parametersInGroups);
		}

		/// <summary>
		/// Recreates the parameterlist with the given data and refreshes the parameterlist of the parent InlineFormGenerateFormula.
		/// </summary>
		/// <param name="data">The genericstruct with the new data of the parameters.</param>
		public void UpdateFrom(GenericStructure data)
		{
			// Clearing first matters: without it the rebuild would add groups on top of the old
			// ones and reach AddGroup's three-group limit.
			this.Children.Clear();
			this.fieldIdToPropertyInfoMap.Clear();

			// recreat parameterlist
			this.InitializeFrom(data);
			// Runs after the rebuild so the generator shows the new groups.
			this.generator.RefreshVisibleParameterList();
		}

		/// <summary>
		/// Recreates the parameterlist with the given data and refreshes the parameterlist of the parent InlineFormGenerateFormula.
		/// </summary>
		/// <param name="data">The genericstruct with the new data of the parameters.</param>
		public void UpdateFrom(params GenericStructure[] data)
		{
			this.Children.Clear();
			// Reset before rebuilding; InitializeFrom also replaces both maps with new
			// dictionaries.
			this.fieldIdToPropertyInfoMap.Clear();
			this.fieldIdToGroupMap.Clear();

			// recreat parameterlist
			this.InitializeFrom(data);
			this.generator.RefreshVisibleParameterList();
		}

		/// <summary>
		/// Closes this parameter list without a callback, if it is visible.
		/// </summary>
		public void Close()
		{
			// Does nothing when there is no generator or when another list is the visible one.
			if (this.generator != null && this.IsVisible)
			{
				this.generator.CloseVisibleParameterList(false);
			}
		}
		#endregion Public Methods

		#region Methods

		internal void CreateXml(StringBuilder xml, string defaultGroupId)
		{
			// Throws before anything is appended, so the builder is untouched on failure.
			if (this.Children.Count < 1)
			{
				throw new InvalidOperationException("There has to be at least one group in each parameter list.");
			}

			// A null defaultGroupId falls back to the escaped key of the first group; field and
			// group identifiers are declared to be the Key attributes.
			xml.AppendFormat("<ParameterList DefGroup=\"{0}\" GroupIds=\"Key\" FieldIds=\"Key\" KxrModule=\"{1}\">",
				defaultGroupId ?? XmlWriteHelper.EscapeXmlCharacters(this.Children.First().Key),
				XmlWriteHelper.EscapeXmlCharacters(this.resources.DefaultModuleName));

			xml.AppendLine();
			// Groups are written in insertion order, which after InitializeFrom is ascending group
			// index.
			foreach (InlineFormGroup group in this.Children)
			{
				group.CreateXml(xml);
			}

			xml.AppendFormat("</ParameterList>");
			xml.AppendLine();
		}

		internal ChildBase OnChangedCore(string groupGuid, string fieldGuid, string newValue)
		{
			// Finds the group whose Key equals groupGuid; an unknown key throws
			// InvalidOperationException.
			InlineFormGroup changedGroup = null;
			foreach (InlineFormGroup group in this.Children)
			{
				if (group.Key == groupGuid)
				{
					changedGroup = group;
					break;
				}
			}

			if (changedGroup == null)
			{
				throw new InvalidOperationException("The changed inlineFormGroup of the parameterlist does not exist in the parameterlist.");
			}

			// The maps are null before any InitializeFrom and empty when groups were only added by
			// hand, in which case only the group itself is updated.
			if (this.fieldIdToGroupMap != null && this.fieldIdToGroupMap.Count > 0)
			{
				ChildBase fieldOfChangedGroup = changedGroup.GetChildByKey(fieldGuid);
				// Write-back happens only for fields created by the Add* methods below, since only
				// they have map entries.
				if (this.fieldIdToPropertyInfoMap.ContainsKey(fieldOfChangedGroup.Key) && this.fieldIdToGroupMap.ContainsKey(fieldOfChangedGroup.Key))
				{
					PropertyInfo propertyInfo = this.fieldIdToPropertyInfoMap[fieldOfChangedGroup.Key];
					// Converts the incoming string to the property's type with ConvertTo, sets it
					// on the owning structure, then records the property name as changed there.
					propertyInfo.SetValue(this.fieldIdToGroupMap[fieldOfChangedGroup.Key], newValue.ConvertTo(propertyInfo.PropertyType));
					this.fieldIdToGroupMap[fieldOfChangedGroup.Key].AddChangedProperty(propertyInfo.Name);
				}
			}

			// The group applies the new value to its child and its result is returned.
			return changedGroup.ChangeChild(fieldGuid, newValue);
		}

		/// <summary>
		/// Rounds half away from zero before the cast: 2.5 gives 3, -2.5 gives -3, 2.4 gives 2.
		/// </summary>
		private static int ToInt(double value)
		{
			return (int)System.Math.Round(value, 0, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Shows a bool property as a two-entry list whose keys and texts are "True" and "False";
		/// the property value selects the matching key.
		/// </summary>
		private void AddBoolField(GenericStructure data, PropertyInfo propertyInfo, InlineFormGroup inlineFormGroup)
		{
			string label = this.GetLabel(propertyInfo);
			string disabledHelpText = data.GetDisabledDisplayTextInParameterList(propertyInfo.Name);
			var booleanValues = new Dictionary<string, string>
			{
				{ "True", "True" }, 
				{ "False", "False" }
			};
			InlineFormListField listField = inlineFormGroup.AddListField(GenericStructure.GetFieldName(propertyInfo), booleanValues);
			listField.Label = label;
			listField.Value = (bool)propertyInfo.GetValue(data, null) ? "True" : "False";

			// A disabled-display text disables the field and stores the text as its help key;
			// otherwise the field is explicitly enabled, and each IsEnabled set asks the generator
			// to refresh the inline form.
			if (!string.IsNullOrEmpty(disabledHelpText))
			{
				listField.DisabledHelpTextKey = disabledHelpText;
				listField.IsEnabled = false;
			}
			else
			{
				listField.IsEnabled = true;
			}

			// Both maps are keyed by the field's Key, so OnChangedCore can find the property and
			// structure from the changed field.
			this.fieldIdToPropertyInfoMap.Add(listField.Key, propertyInfo);
			this.fieldIdToGroupMap.Add(listField.Key, data);
		}

		/// <summary>
		/// Used for bool properties whose IsCheckBox attribute is true; the field starts with the
		/// property's current value.
		/// </summary>
		private void AddCheckBox(GenericStructure data, PropertyInfo propertyInfo, InlineFormGroup inlineFormGroup)
		{
			string label = this.GetLabel(propertyInfo);
			string disabledHelpText = data.GetDisabledDisplayTextInParameterList(propertyInfo.Name);

			var value = (bool)propertyInfo.GetValue(data, null);
			InlineFormBoolField listField = inlineFormGroup.AddBoolField(GenericStructure.GetFieldName(propertyInfo), value);
			listField.Label = label;

			if (!string.IsNullOrEmpty(disabledHelpText))
			{
				listField.DisabledHelpTextKey = disabledHelpText;
				listField.IsEnabled = false;
			}
			else
			{
				listField.IsEnabled = true;
			}

			this.fieldIdToPropertyInfoMap.Add(listField.Key, propertyInfo);
			this.fieldIdToGroupMap.Add(listField.Key, data);
		}

		/// <summary>
		/// Min, max, step and unit are read from the structure by property name; the current value
		/// is unboxed as double, which the type check in InitializeFrom guarantees.
		/// </summary>
		private void AddDoubleField(GenericStructure data, PropertyInfo propertyInfo, InlineFormGroup inlineFormGroup)
		{
			double min = data.GetMin(propertyInfo.Name);
			double max = data.GetMax(propertyInfo.Name);
			double step = data.GetStep(propertyInfo.Name);
			string unit = data.GetUnit(propertyInfo.Name);
			string label = this.GetLabel(propertyInfo);
			string disabledHelpText = data.GetDisabledDisplayTextInParameterList(propertyInfo.Name);
			string fieldName = GenericStructure.GetFieldName(propertyInfo);

			InlineFormRealField realField = inlineFormGroup.AddRealField(
				fieldName, min, max, (double)propertyInfo.GetValue(data, null));
			realField.Step = step;
			realField.Label = label;
			realField.Unit = unit;

			if (!string.IsNullOrEmpty(disabledHelpText))
			{
				realField.DisabledHelpTextKey = disabledHelpText;
				realField.IsEnabled = false;
			}
			else
			{
				realField.IsEnabled = true;
			}

			this.fieldIdToPropertyInfoMap.Add(realField.Key, propertyInfo);
			this.fieldIdToGroupMap.Add(realField.Key, data);
		}

		private void AddIntField(GenericStructure data, PropertyInfo propertyInfo, InlineFormGroup inlineFormGroup)
		{
			// Bounds and step are rounded through ToInt, so a step of 0.5 becomes 1 and a max of
			// 9.5 becomes 10.
			int min = ToInt(data.GetMin(propertyInfo.Name));
			int max = ToInt(data.GetMax(propertyInfo.Name));
			int step = ToInt(data.GetStep(propertyInfo.Name));
			string unit = data.GetUnit(propertyInfo.Name);
			string label = this.GetLabel(propertyInfo);
			string disabledHelpText = data.GetDisabledDisplayTextInParameterList(propertyInfo.Name);

			InlineFormIntField intField = inlineFormGroup.AddIntField(GenericStructure.GetFieldName(propertyInfo), min, max, (int)propertyInfo.GetValue(data, null));
			intField.Step = step;
			intField.Label = label;
			intField.Unit = unit;

			if (!string.IsNullOrEmpty(disabledHelpText))
			{
				intField.DisabledHelpTextKey = disabledHelpText;
				intField.IsEnabled = false;
			}
			else
			{
				intField.IsEnabled = true;
			}

			this.fieldIdToPropertyInfoMap.Add(intField.Key, propertyInfo);
			this.fieldIdToGroupMap.Add(intField.Key, data);
		}

		/// <summary>
		/// listPropertyName names a Dictionary&lt;string, string&gt; property on the structure that
		/// supplies the choices; pictures are attached only if the IsList attribute names a picture
		/// dictionary and that property exists with that type.
		/// </summary>
		private void AddListField(GenericStructure data, PropertyInfo propertyInfo, string listPropertyName, InlineFormGroup inlineFormGroup)
		{
			string label = this.GetLabel(propertyInfo);
			var values = (Dictionary<string, string>)data.GetType().GetProperty(listPropertyName, typeof(Dictionary<string, string>)).GetValue(data, null);
			Dictionary<string, string> pictures = null;
			string picturesDictName = propertyInfo.GetAttribute<IsListAttribute>().PicturesDictName;
			if (!string.IsNullOrEmpty(picturesDictName))
			{
				PropertyInfo picturesProp = data.GetType().GetProperty(picturesDictName, typeof(Dictionary<string, string>));
				if (picturesProp != null)
				{
					pictures = (Dictionary<string, string>)picturesProp.GetValue(data, null);
				}
			}

			string disabledHelpText = data.GetDisabledDisplayTextInParameterList(propertyInfo.Name);
			InlineFormListField listField = inlineFormGroup.AddListField(GenericStructure.GetFieldName(propertyInfo), values);
			listField.Pictures = pictures;
			listField.Label = label;
			listField.Value = propertyInfo.GetValue(data, null) as string;
			// A null or non-string property value selects the first key of the choices; with an
			// empty choice dictionary the value stays null.
			if (listField.Value == null)
			{
				listField.Value = values.Keys.FirstOrDefault();
			}

			if (!string.IsNullOrEmpty(disabledHelpText))
			{
				listField.DisabledHelpTextKey = disabledHelpText;
				listField.IsEnabled = false;
			}
			else
			{
				listField.IsEnabled = true;
			}

			this.fieldIdToPropertyInfoMap.Add(listField.Key, propertyInfo);
			this.fieldIdToGroupMap.Add(listField.Key, data);
		}

		/// <summary>
		/// A string property without an IsList attribute becomes a label showing its current value;
		/// it always stays enabled and ignores any disabled-display text.
		/// </summary>
		private void AddTextField(GenericStructure data, PropertyInfo propertyInfo, InlineFormGroup inlineFormGroup)
		{
			string label = this.GetLabel(propertyInfo);
			InlineFormLabel textField = inlineFormGroup.AddLabel((string)propertyInfo.GetValue(data, null));
			textField.Label = label;
			textField.IsEnabled = true;
			this.fieldIdToPropertyInfoMap.Add(textField.Key, propertyInfo);
			this.fieldIdToGroupMap.Add(textField.Key, data);
		}

		/// <summary>
		/// Takes the label for this group index from the structure type's GroupLabelAttribute;
		/// without the attribute it returns "Default" plus the index, for example "Default0".
		/// </summary>
		private string GetGroupLabel(GenericStructure data, int index)
		{
			var attribute = data.GetType().GetAttribute<GroupLabelAttribute>();
			if (attribute == null)
			{
				return "Default" + index;
			}

			return attribute[index];
		}

		/// <summary>
		/// Indices 0 to 2 read a picture attribute from the structure type; any other index gives
		/// no picture.
		/// </summary>
		private GroupPictureAttribute GetGroupPicture(GenericStructure data, int index)
		{
			switch (index)
			{
				case 0:
					return data.GetType().GetAttribute<Group1PictureAttribute>();
				case 1:
					return data.GetType().GetAttribute<Group1PictureAttribute>();
				case 2:
					return data.GetType().GetAttribute<Group1PictureAttribute>();
				default:
					return null;
			}
		}

		/// <summary>
		/// Uses the LabelAttribute value when present, otherwise the property name.
		/// </summary>
		private string GetLabel(PropertyInfo propertyInfo)
		{
			string ret = propertyInfo.Name;
			LabelAttribute attribute = propertyInfo.GetAttribute<LabelAttribute>();
			if (attribute != null)
			{
				ret = attribute.Value;
			}

			return ret;
		}

		/// <summary>
		/// Returns the properties in ascending position order with gaps removed: positions 5, 1 and
		/// 3 come back in the order 1, 3, 5. The list is filled with nulls first so that indexed
		/// assignment works.
		/// </summary>
		private IEnumerable<PropertyInfo> GetSortedPropertyInfos(Dictionary<int, PropertyInfo> propertyDictionary)
		{
			var ret = new List<PropertyInfo>();
			foreach (var dummy in propertyDictionary)
			{
				ret.Add(null);
			}

			var sortingList = propertyDictionary.ToList();
			sortingList.Sort((firstPair, nextPair) => { return firstPair.Key.CompareTo(nextPair.Key); });
			for (var i = 0; i < propertyDictionary.Count; i++)
			{
				ret[i] = sortingList[i].Value;
			}

			return ret;
		}

		/// <summary>
		/// Orders groups by ascending index, so groups are added and written in index order
		/// regardless of dictionary order.
		/// </summary>
		private IEnumerable<KeyValuePair<int, PropertyInfos>> GetSortedParametersinGroups(Dictionary<int, PropertyInfos> parameterInGroups)
		{
			var ret = parameterInGroups.ToList();
			ret.Sort((firstPair, nextPair) => { return firstPair.Key.CompareTo(nextPair.Key); });
			return ret;
		}

		private void InitializeFrom(Dictionary<int, PropertyInfos> parametersInGroups)
		{
			foreach (var keyValuePairGroup in this.GetSortedParametersinGroups(parametersInGroups))
			{
				GenericStructure data = keyValuePairGroup.Value.Key;
				// The group label also becomes the group's key through AddGroup, so
				// GetGroup(string) looks groups up by label text.
				string groupLabel = this.GetGroupLabel(data, keyValuePairGroup.Key);
				GroupPictureAttribute groupPicture = this.GetGroupPicture(data, keyValuePairGroup.Key);
				InlineFormGroup inlineFormGroup = this.AddGroup(groupLabel);
				Dictionary<int, PropertyInfo> propertyDictionary = keyValuePairGroup.Value.Value;

				inlineFormGroup.Label = groupLabel;
				// The picture is added to the group before any of its fields.
				if (groupPicture != null)
				{
					InlineFormPicture picture = inlineFormGroup.AddPicture(groupPicture.Key, groupPicture.Path);
					picture.AlignLeft = groupPicture.AlignLeft;
					picture.Label = groupPicture.Label;
				}

				foreach (PropertyInfo propertyInfo in this.GetSortedPropertyInfos(propertyDictionary))
				{
					// Exact type match chooses the field kind: double, int, string or bool; any
					// other type throws InvalidOperationException.
					Type type = propertyInfo.PropertyType;
					if (type == typeof(double))
					{
						this.AddDoubleField(data, propertyInfo, inlineFormGroup);
					}
					else if (type == typeof(int))
					{
						this.AddIntField(data, propertyInfo, inlineFormGroup);
					}
					else if (type == typeof(string))
					{
						// A string property with an IsList attribute becomes a choice list fed by
						// the named property; without the attribute it becomes a plain label.
						string propertyListName = GenericStructure.GetValueFromAttribute<IsListAttribute>(propertyInfo, null);
						if (propertyListName != null)
						{
							this.AddListField(data, propertyInfo, propertyListName, inlineFormGroup);
						}
						else
						{
							this.AddTextField(data, propertyInfo, inlineFormGroup);
						}
					}
					else if (type == typeof(bool))
					{
						// The IsCheckBox attribute defaults to false, so a bool property without
						// it becomes a True/False list.
						if (GenericStructure.GetValueFromAttribute<IsCheckBoxAttribute>(propertyInfo, false))
						{
							this.AddCheckBox(data, propertyInfo, inlineFormGroup);
						}
						else
						{
							this.AddBoolField(data, propertyInfo, inlineFormGroup);
						}
					}
					else
					{
						throw new InvalidOperationException("The type used in a struct field has to be string, int, double or Dictionary<string,string>.");
					}
				}
			}
		}

		#endregion Methods
	}
}
