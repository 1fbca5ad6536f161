/*
 * Models a product as a named module with an identifier, two lists of associated physical objects
 * (start and end products) held in ObjectReferenceLists, and composition lists of jobs and
 * synchronisation objects. The two reference lists are created lazily when their properties are
 * first read, and each read wraps them in a new AssociationList. The composition lists have no
 * backing field in this class. Both reference lists are carried through copying (SetState and
 * OnResolveReferences), binary serialization, store reading and writing, and removal handling. The
 * persistence paths all handle the identifier, then the end products, then the start products.
 */
using System;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using Syritia;
using Syritia.Internal;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using System.ComponentModel;
using System.Collections.Generic;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.Product;

namespace BelneVel.Atoms.Product
{
  [Serializable]
  public class Product : NamedDomainModule, IPersistentObject, IProduct, INamedDomainModule, IDomainModule, IDomainObject, INamedDomainObject, INotifyPropertyChanged
  {
    
    #region Persistent Properties

    [Persistent]
    private string _Identifier;

    /// <summary>
    /// This field may stay null until EndProducts is first read. The code that touches it either
    /// checks for null or passes it to the static ObjectReferenceList helpers.
    /// </summary>
    [Persistent]
    private ObjectReferenceList _EndProducts;

    [Persistent]
    private ObjectReferenceList _StartProducts;
    
    #endregion Persistent Properties

    #region Public Methods

    [KeepImplementation]
    string IPersistentObject.TypeInfo
    {
      get
      {
        return TypeInfoString;
      }
    }

  
    #endregion Public Methods
    
  
    #region Constructors

    public Product()
    {
    }

    public Product(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    public Product(AutomationRoot root, string name, InitializeArgs args)
      : base(root, name, args)
    {
    }

    public Product(Product original, AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      SetState(original);
    }

    public Product(Product original)
      : base(original)
    {
      SetState(original);
    }
    
    public Product(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      _Identifier = info.GetString("_Identifier");
      // Either list may come back null, the same state as a list that has never been read.
      _EndProducts = info.GetValue("_EndProducts", typeof(ObjectReferenceList)) as ObjectReferenceList;
      _StartProducts = info.GetValue("_StartProducts", typeof(ObjectReferenceList)) as ObjectReferenceList;
    }
    
    #endregion Constructors

    #region Properties

    /// <summary>
    /// The type name returned to the store names the BelneVel.AtomsImpl assembly, so renaming the
    /// class or moving it to another assembly changes the string written with every stored product.
    /// </summary>
    static readonly string TypeInfoString = typeof(Product).FullName + ", BelneVel.AtomsImpl";

    public virtual string Identifier
    {
      get
      {
        return _Identifier;
      }
      set
      {
        SetField<string>("Identifier", ref _Identifier, value);
      }
    }

    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    public virtual IDomainObjectList<Atoms.PhysicalObject.IPhysicalObject> EndProducts
    {
      get
      {
        
        // Reading EndProducts on a product that never had one creates an empty list owned by this
        // product and keeps it. Later copies and writes then see a list rather than null.
        if (_EndProducts == null)
        {
          _EndProducts = new ObjectReferenceList(this);
        }
        // A new wrapper is built on each read, over the same stored list and labelled with the
        // property name.
        return new AssociationList<Atoms.PhysicalObject.IPhysicalObject>(_EndProducts, "EndProducts");
        
      }
    }

    public virtual IDomainObjectList<IJob> Jobs
    {
      get
      {
        // No field backs this list. A CompositionList for this object and the name "Jobs" is built
        // on each access.
        return new CompositionList<IJob>(this, "Jobs");
      }
    }

    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    public virtual IDomainObjectList<Atoms.PhysicalObject.IPhysicalObject> StartProducts
    {
      get
      {
        
        if (_StartProducts == null)
        {
          _StartProducts = new ObjectReferenceList(this);
        }
        return new AssociationList<Atoms.PhysicalObject.IPhysicalObject>(_StartProducts, "StartProducts");
        
      }
    }

    public virtual IDomainObjectList<ISynchronisationObject> SynchronisationObjects
    {
      get
      {
        return new CompositionList<ISynchronisationObject>(this, "SynchronisationObjects");
      }
      // The setter body is empty, so assigning this property changes nothing and the getter keeps
      // returning a list built from this object.
      set
      {
      }
    }

    public override Type InterfaceType
    {
      get
      {
        return typeof(IProduct);
      }
    }
 
    #endregion Properties

    #region Methods

    public override AutomationObject Clone()
    {
      return new Product(this);
    }
    
    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      SetState(original as Product);
    }

    void SetState(Product original)
    {
      // The identifier compares by string value, while the lists compare as fields. When the lists
      // differ, the original's list is cloned for this product, with the current list passed in.
      // For example, if neither product ever read StartProducts, both hold null, so no clone and
      // no StartProducts notification happens.
      if(_Identifier != original._Identifier)
      {
        _Identifier = original._Identifier;
        OnPropertyChanged("Identifier");
      }
      if(_EndProducts != original._EndProducts)
      {
        _EndProducts = ObjectReferenceList.Clone(original._EndProducts, this, _EndProducts);
        OnPropertyChanged("EndProducts");
      }
      if(_StartProducts != original._StartProducts)
      {
        _StartProducts = ObjectReferenceList.Clone(original._StartProducts, this, _StartProducts);
        OnPropertyChanged("StartProducts");
      }
    }
    
    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
    {
      return new Product(root, container, id, name, index, switches, parent);
    }
    
    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      return new Product(original as Product, parent, args);
    }
    
    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
    {
      return new Product(root, name, args);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_Identifier", _Identifier);
      // Both lists are written with their declared type, matching the types that the deserializing
      // constructor requests.
      info.AddValue("_EndProducts", _EndProducts, typeof(ObjectReferenceList));
      info.AddValue("_StartProducts", _StartProducts, typeof(ObjectReferenceList));
    }

    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      _Identifier = reader.ReadValue<string>("_Identifier");
      // Each list is rebuilt with this product as owner, in the same order and under the same
      // names that OnWriting uses.
      _EndProducts = ObjectReferenceList.Read(this, reader, "_EndProducts");
      _StartProducts = ObjectReferenceList.Read(this, reader, "_StartProducts");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      writer.Write("_Identifier", _Identifier);
      ObjectReferenceList.Write(writer, "_EndProducts", _EndProducts);
      ObjectReferenceList.Write(writer, "_StartProducts", _StartProducts);
    }

    protected override void OnRemoved(AutomationComposite obj)
    {
      // Both reference lists are told about the removal, the start list first, before the base
      // handling runs.
      ObjectReferenceList.OnSourceRemoved(_StartProducts, obj);
      ObjectReferenceList.OnSourceRemoved(_EndProducts, obj);
      base.OnRemoved(obj);
    }
    
    protected override void OnSupplierRemoved(AutomationObject obj)
    {
      base.OnSupplierRemoved(obj);
      // The null checks are needed because the lists are created lazily. Each list that contains
      // the removed supplier gets its own CreateMemento call before the removal, so an object
      // found in both lists causes two calls.
      if ((_EndProducts != null) && _EndProducts.Contains(obj))
      {
        CreateMemento();
        _EndProducts.Remove(obj);
      }
      if ((_StartProducts != null) && _StartProducts.Contains(obj))
      {
        CreateMemento();
        _StartProducts.Remove(obj);
      }
    }
    
    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
    {
      base.OnResolveReferences(copyRoot, originalRoot, original);
      // Both lists are re-resolved against the copy root and the original root, and the results
      // are assigned over the lists that SetState cloned. The original must be a Product.
      _EndProducts = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, (original as Product)._EndProducts);
      _StartProducts = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, (original as Product)._StartProducts);
    }
 
    #endregion Methods
      
  }
}
