/*
 * Wraps an IKrlDatModel so its state and KRL variables can be queried. Writing the model out,
 * changing its settings or adding post-processors throws NotSupportedException. Loading calls are
 * forwarded, so the wrapped model can still be loaded from its own path, from another path on disk
 * or from a string through this wrapper. Variables and variable lists come straight from the
 * wrapped model; only the ObjectStore getter adds a read-only wrapper.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using Syritia.ObjectStore;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

namespace BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents
{
    /// <summary>
    /// Unlike the archive wrappers it has no shared base: every member is written out here and maps
    /// one to one onto the wrapped model.
    /// </summary>
    public class ReadOnlyKrlDatModel : IReadOnlyKrlDatModel
    {
        /// <summary>
        /// The wrapped model. All getters read it live, so changes made to it elsewhere show here
        /// at once.
        /// </summary>
        private readonly IKrlDatModel krlDatModel;


        public ReadOnlyKrlDatModel(IKrlDatModel krlDatModel)
        {
            this.krlDatModel = krlDatModel;
        }

        #region FileModelWrapper Methods

        #region IFileModelWrapper
        /// <summary>
        /// Each settable property forwards its getter and throws from its setter. Assigning
        /// ContainedModel, Path, DeviceController, ObjectStore, ReadOnlyMode, CallingAssembly or
        /// ExistingFileExpected always fails.
        /// </summary>
        public object ContainedModel { 
            get { return krlDatModel.ContainedModel; } 
            set { throw new NotSupportedException("not supported on readonly KrlDatModel"); }
        }

        public string Path { 
            get { return krlDatModel.Path; } 
            set { throw new NotSupportedException("not supported on readonly KrlDatModel"); }
        }

        public IDeviceController DeviceController
        {    
            get { return krlDatModel.DeviceController; } 
            set { throw new NotSupportedException("not supported on readonly KrlDatModel"); }
        }

        public IObjectStore ObjectStore
        {
            // A new ReadOnlyObjectStore is made around the wrapped model's store on each get, so
            // two reads return distinct objects.
            get { return new ReadOnlyObjectStore(krlDatModel.ObjectStore); }
            set { throw new NotSupportedException("not supported on readonly KrlDatModel"); }
        }

        public event EventHandler<BelneVel.AtomsServices.Interfaces.CodeGeneration.MultipleWriteAccessEventArgs> MultipleWriteAccess;
        
        public bool HasChanged { get { return krlDatModel.HasChanged; } }
        public bool InitializedFromFile { get { return krlDatModel.InitializedFromFile; } }
        public bool ReadOnlyMode { 
            // Reports true whatever the wrapped model's own mode is.
            get { return true; } 
            set { throw new NotSupportedException("not supported on readonly KrlDatModel"); }
        }

        public string CallingAssembly { 
            get { return krlDatModel.CallingAssembly; } 
            set { throw new NotSupportedException("not supported on readonly KrlDatModel"); }
        }

        public FileModelState State { get { return krlDatModel.State; } }

        public bool ExistingFileExpected
        {
            get { return krlDatModel.ExistingFileExpected; } 
            set { throw new NotSupportedException("not supported on readonly KrlDatModel"); }
        }

        public void LoadModel()
        {
            // The three load calls are forwarded, not refused, and they act on the wrapped model
            // itself rather than on a copy.
            krlDatModel.LoadModel();
        }

        public void LoadModelFromDisk(string path)
        {
            krlDatModel.LoadModelFromDisk(path);
        }

        public void InitByString(string content)
        {
            krlDatModel.InitByString(content);
        }

        public void WriteConfig()
        {
            // Both WriteConfig overloads throw, the one taking a stream as well as the one
            // without.
            throw new NotSupportedException("not supported on readonly KrlDatModel");
        }

        public void WriteConfig(System.IO.Stream stream)
        {
            throw new NotSupportedException("not supported on readonly KrlDatModel");
        }

        public void AddPostProcessor(IPostProcessor postProcessor)
        {
            // Throws, so no post-processor can be attached to the wrapped model through this
            // wrapper.
            throw new NotSupportedException("not supported on readonly KrlDatModel");
        }
        #endregion

        #region IKrlDatModel
        public bool IsPublic
        {
            get { return krlDatModel.IsPublic; }
        }

        public T GetVariable<T>(string variableName) where T : KrlVariableBaseClass
        {
            // The variable object is returned as the wrapped model gives it, with no read-only
            // wrapper, so changes made to it are not blocked here.
            return krlDatModel.GetVariable<T>(variableName);
        }

        public bool VariableExists<T>(string variableName) where T : KrlVariableBaseClass
        {
            return krlDatModel.VariableExists<T>(variableName);
        }

        public bool VariableExists(string variableName)
        {
            return krlDatModel.VariableExists(variableName);
        }

        public IList<T> GetVariablesOfType<T>() where T : KrlVariableBaseClass
        {
            // The list comes straight from the wrapped model and is not copied.
            return krlDatModel.GetVariablesOfType<T>();
        }

        public T GetKrlType<T>(string name) where T : KrlVariableBaseClass
        {
            return krlDatModel.GetKrlType<T>(name);
        }

        #endregion
        #endregion

    }
}
