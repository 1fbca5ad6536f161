/*
 * Builds a tree of view models over a debugged value, where each node holds a name and a value and
 * keeps its Components collection in step with that value. UpdateComponents chooses the shape of
 * the children from the value. A ComplexType gets one child per element, an ICollection gets one
 * child per item (with the count limited unless LoadAll is set), and anything else gets no
 * children. Children are ComponentViewModels built the same way, so the tree grows recursively.
 * When the child count still fits, the existing children are reused and only get a new Value,
 * which recurses into their own children.
 */
using System;
using System.Linq;
using BelneVel.CoreUtil.Windows;
using BelneVel.Debugging;
using BelneVel.Contracts.DataAccess;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace BelneVel.Debugging
{
/// <summary>
/// The viewmodel for each sub component.
/// </summary>
public class ComponentViewModel : NotifyPropertyChanged, IComponentParent
{
    private readonly ObservableCollection<ComponentViewModel> components;
    private string name;
    private object value;


    public ComponentViewModel(string name, object value)
    {
        this.name = name;
        this.value = value;

        this.components = new ObservableCollection<ComponentViewModel>();
        // Builds the children right away, so constructing a node for a nested value builds its
        // whole subtree, with lists limited as in UpdateListComponents.
        UpdateComponents(this, this.components, value);
    }

    public ObservableCollection<ComponentViewModel> Components
    {
        get
        {
            return this.components;
        }
    }
    

    public string Name
    {
        get
        {
            return this.name;
        }
        set
        {
            if (this.name == value)
                return;
            this.name = value;
            this.FirePropertyChanged(() => this.Name);
        }
    }

    public bool LoadAll
    {
        get
        {
            return loadAll;
        }
        set
        {
            loadAll = value;
            // There is no equality check, so every set re-runs the child update even if the flag
            // is unchanged; with the flag true, a long list gets all its items.
            ComponentViewModel.UpdateComponents(this, this.components, this.Value);
        }
    }
    public object Value
    {
        get
        {
            return this.value;
        }
        set
        {
            // An equal value returns early, so no change event fires and the children are not
            // rebuilt.
            if (object.Equals(this.value, value))
                return;
            this.value = value;
            this.FirePropertyChanged(() => this.Value);
            ComponentViewModel.UpdateComponents(this, this.components, value);
        }
    }


    public override string ToString()
    {
        if (this.Value != null)
            return string.Format("Name: {0}, Value: {1}, Type: {2}", this.Name, this.Value, this.Value.GetType().Name);
        return string.Format("Name: {0}, Value: {1}, Type: null", this.Name, this.Value);
    }


    internal static void UpdateComponents(IComponentParent parent, IList<ComponentViewModel> components, object value)
    {
        // ComplexType is tested before ICollection, so a value that is both is treated as a
        // complex type; null and plain values reach the last branch and end with no children.
        var complexType = value as ComplexType;
        if (complexType != null)
        {
            UpdateComplexComponents(components, complexType);
        }
        else
        {
            var list = value as ICollection;
            if (list != null)
                UpdateListComponents(parent, components, list);
            else
            {
                if (components.Count != 0)
                    components.Clear();
            }
        }
    }


    private static void UpdateComplexComponents(IList<ComponentViewModel> components, ComplexType complexType)
    {
        // A count mismatch rebuilds all children; otherwise each child is matched by element name
        // and only receives a new Value, and an element with no child of that name is skipped.
        if (components.Count != complexType.Elements.Length)
        {
            components.Clear();
            foreach (ComplexTypeElement element in complexType.Elements)
                components.Add(new ComponentViewModel(element.Name, element.Element));
        }
        else
        {
            foreach (ComplexTypeElement element in complexType.Elements)
            {
                ComponentViewModel component = components.FirstOrDefault(c => c.Name.Equals(element.Name));
                if (component != null)
                    component.Value = element.Element;
            }
        }
    }


    private static void UpdateListComponents(IComponentParent parent, IList<ComponentViewModel> components, ICollection list)
    {
        // limit number of components
        int listComponentCount = list.Count;
        if (listComponentCount > 50 && !parent.LoadAll)
            listComponentCount = 53;
            if (components.Count != listComponentCount)
        {
            components.Clear();
            // The parent name loses trailing '[', ']' and ',' characters and numbering starts at
            // 1, so "items[]" gives "items[1]", "items[2]" and so on; a null parent name gives
            // "Element[1]".
            string name = parent.Name != null?parent.Name.TrimEnd('[',']', ','):"Element";  //name of element in collection 
            int count = 1;
            foreach (object o in list)
            {
                components.Add(new ComponentViewModel(string.Format("{0}[{1}]", name, count), o));
                count++;

                // limit number of components
                if (count > 50 && !parent.LoadAll)
                {
                    components.Add(new LazyLoadingComponentViewModel(parent));
                    break;
                }
            }
        }
        else
        {
            // With a matching count, items are assigned to the existing children by position, in
            // enumeration order.
            int index = 0;
            foreach (object o in list)   
            {
                components[index].Value = o;
                index++;
            }
        }
    }
    private bool loadAll;
}
}
