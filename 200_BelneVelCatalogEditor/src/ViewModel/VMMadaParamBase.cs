using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// Base class for mada param VMs
    /// </summary>
    public abstract class VMMadaParamBase : VMMadaBase
    {
        #region Fields

        /// <summary>
        /// Maps sub-parameter names such as "MinValue" to their domain objects; filled by the
        /// derived classes in CreateSubParams or FillWithPresets.
        /// </summary>
        private readonly Dictionary<string, IMadaParameter> nameToParamMap = new Dictionary<string, IMadaParameter>();
        private IMadaParameter madaParameter;
        
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the mada parameter the VM uses as DomainObject.
        /// </summary>
        public IMadaParameter MadaParameter
        {
            get
            {
                return this.madaParameter;
            }
            set
            {
                // A parameter without sub-parameters gets the default set created; one that has
                // them is loaded as it is. A null value also takes the FillWithPresets branch.
                this.madaParameter = value;
                if (this.madaParameter != null  && 
                    (this.madaParameter.SubParameters == null              ||
                    this.madaParameter.SubParameters.Count <= 0))
                    this.CreateSubParams();
                else
                    this.FillWithPresets();
            }
        }

        /// <summary>
        /// Gets the evaluation boundary names.
        /// </summary>
        /// <value>
        /// The evaluation boundary names.
        /// </value>
        public string[] EvalBoundaryTypeNames
        {
            get
            {
                return Enum.GetNames(typeof (EvalBoundaryTypes));
            }
        }

        /// <summary>
        /// Gets the access type names.
        /// </summary>
        /// <value>
        /// The access type names.
        /// </value>
        public string[] AccessTypeNames
        {
            get { return Enum.GetNames(typeof (AccessTypes)); }
        }

        // Generic properties

        /// <summary>
        /// Gets or sets the name of this VM.
        /// </summary>
        public string Name
        {
            get
            {
                // Throws a NullReferenceException until MadaParameter has been set.
                return this.MadaParameter.ParameterName;
            }
            set
            {
                this.MadaParameter.ParameterName = value;
                this.FirePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the min value.
        /// </summary>
        /// <value>
        /// The min value.
        /// </value>
        public string MinValue
        {
            get
            {
                // The getters below throw KeyNotFoundException if the named sub-parameter is
                // absent from the map, and cast the stored value to string.
                return (string) this.NameToParamMap["MinValue"].ParameterValue;
            }
            set
            {
                this.ChangeParameterValue(value, "MinValue");
            }
        }

        /// <summary>
        /// Gets or sets the max value.
        /// </summary>
        /// <value>
        /// The max value.
        /// </value>
        public string MaxValue
        {
            get 
            {
                return (string) this.NameToParamMap["MaxValue"].ParameterValue;
            }
            set
            {
                this.ChangeParameterValue(value, "MaxValue");
            }
        }

        /// <summary>
        /// Gets or sets the evaluation boundary.
        /// </summary>
        /// <value>
        /// The evaluation boundary.
        /// </value>
        public string EvalBoundary
        {
            get
            {
                return (string) this.NameToParamMap["EvalBoundary"].ParameterValue;
            }
            set
            {
                this.ChangeParameterValue(value, "EvalBoundary");
            }
        }

        /// <summary>
        /// Gets or sets the access.
        /// </summary>
        /// <value>
        /// The access.
        /// </value>
        public string Access
        {
            get
            {
                return (string) this.NameToParamMap["Access"].ParameterValue;
            }
            set
            {
                this.ChangeParameterValue(value, "Access");
            }
        }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public string Index
        {
            get { return (string)this.NameToParamMap["Index"].ParameterValue; }
            set { this.ChangeParameterValue(value, "Index"); }
        }

        /// <summary>
        /// Gets the name to param map. For created and initialized IMadaParameter.
        /// </summary>
        /// <value>
        /// The name to param map.
        /// </value>
        protected Dictionary<string, IMadaParameter> NameToParamMap
        {
            get { return this.nameToParamMap; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VMMadaParamBase" /> class.
        /// </summary>
        /// <param name="domainObject">The domain object.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atoms services.</param>
        public VMMadaParamBase(IDomainObject domainObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates domain object of type MaDaParameter and adds it as SubParameter to this MaDaParameter.
        /// </summary>
        /// <param name="name">The name of the parameter element.</param>
        protected void AddSubParameter(string name)
        {
            IMadaParameter param;
            // Only names already in the map are skipped; a sub-parameter present in the list but
            // not yet mapped would be added again.
            if (this.NameToParamMap.ContainsKey(name))
            {
                return;
            }

            param = (IMadaParameter)this.objectStore.DomainObjectManager.CreateDomainObject(typeof(IMadaParameter));
            param.ParameterName = name;

            // The new parameter is not put in the map here; callers rebuild the map from
            // SubParameters afterwards.
            this.MadaParameter.SubParameters.Add(param);
        }

        /// <summary>
        /// Changes the value of a mada param by provided key in the NameToParamMap.
        /// </summary>
        /// <param name="value">The new value as object.</param>
        /// <param name="name">The key into the NameToParamMap.</param>
        protected void ChangeParameterValue(object value, string name)
        {
            this.ChangeParameterValue(value, this.NameToParamMap[name], name);
        }

        /// <summary>
        /// Changes the mada parameter value.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <param name="parameter">The parameter to change value in.</param>
        /// <param name="name">The name of the parameter.</param>
        protected void ChangeParameterValue(object value, IMadaParameter parameter, string name)
        {
            // StartTransactionIf is paired with CommitTransaction or RollbackTransaction on the
            // same handle, so a change made inside an outer transaction joins it.
            var createdTransaction = this.ObjectStore.CurrentTransactionDomain.StartTransactionIf("Change SubParamValue.");
            try
            {
                parameter.ParameterValue = value;
                this.ObjectStore.CurrentTransactionDomain.CommitTransaction(createdTransaction);
                // Raised only after a successful commit; a failed change is rolled back silently
                // and no notification is sent.
                this.FirePropertyChanged(name);
            } 
            catch(Exception)
            {
                this.ObjectStore.CurrentTransactionDomain.RollbackTransaction(createdTransaction);
            }
        }

        protected abstract void CreateSubParams();

        protected abstract void FillWithPresets();

        #endregion
    }
}
