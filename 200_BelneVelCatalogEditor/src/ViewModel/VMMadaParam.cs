using System;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.CatalogEditor.ViewModel
{
     /// <summary>
    /// VM for a MADA parameter.
    /// </summary>
    public class VMMadaParam : VMMadaParamBase
    {
         #region Properties

        /// <summary>
        /// Gets the data type names.
        /// </summary>
        /// <value>
        /// The data type names.
        /// </value>
        public string[] DataTypeNames
        {
            get
            {
                var names = Enum.GetNames(typeof(MadaParameterType));
                // "None" is put at index 0 ahead of the enum names, so a list with enum names A
                // and B becomes None, A, B.
                var strArray = new string[names.Length + 1];
                Array.Copy(names, 0, strArray, 1, names.Length);
                strArray[0] = "None";

                return strArray;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value
        {
            get
            {
                return (string)this.MadaParameter.ParameterValue;
            }
            set
            {
                this.ChangeParameterValue(value, this.MadaParameter, "Value");
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public string Type
        {
            get 
            { 
                // The type shown here is the "Type" sub-parameter, distinct from DataType, which
                // is the value type of the parameter itself.
                return (string)this.NameToParamMap["Type"].ParameterValue;
            }
            set
            {
                this.ChangeParameterValue(value, "Type");    
            }
        }


        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>
        /// The type of the data.
        /// </value>
        public string DataType
        {
            get
            {
                return this.MadaParameter.ParameterValueType.ToString();
            }
            set
            {
                // Enum.Parse throws ArgumentException for "None", the first entry of
                // DataTypeNames, and for any other text that is not an enum name.
                this.MadaParameter.ParameterValueType = 
                       (MadaParameterType)
                       Enum.Parse(typeof (MadaParameterType), value);
                this.FirePropertyChanged("DataType");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this VM is for a global MADA param.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is global; otherwise, <c>false</c>.
        /// </value>
        public bool IsGlobal
        {
            get 
            { 
                // The unboxing cast throws if the stored value is null or not a bool.
                return (bool)this.NameToParamMap["IsGlobal"].ParameterValue;
            }
            set
            {
                // Written directly without a transaction, unlike the other setters, which go
                // through ChangeParameterValue.
                this.NameToParamMap["IsGlobal"].ParameterValue = value;
                this.FirePropertyChanged("IsGlobal");
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VMMadaParam" /> class.
        /// </summary>
        /// <param name="domainObject">The domain object.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atoms services.</param>
        public VMMadaParam(IDomainObject domainObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        {
        }
        #endregion

        #region Methods
        protected override void CreateSubParams()
        {
            // The map is cleared because the sub-parameters are about to be created again from
            // scratch.
            this.NameToParamMap.Clear();
            // Add the parameters we need if there are none; used for new created mada parameter.
            var createdTransaction = this.ObjectStore.CurrentTransactionDomain.StartTransactionIf("Add SubParams.");
            try
            {
                this.AddSubParameter("Access");
                this.AddSubParameter("EvalBoundary");
                this.AddSubParameter("MinValue");
                this.AddSubParameter("MaxValue");
                this.AddSubParameter("Index");
                this.AddSubParameter("Type");
                this.AddSubParameter("IsGlobal");

                // The map is rebuilt from the list after adding, so it also holds any
                // sub-parameters that existed before; duplicate names make Add throw and the whole
                // transaction is rolled back.
                foreach (IMadaParameter item in this.MadaParameter.SubParameters)
				{
                    this.NameToParamMap.Add(item.ParameterName, item);
				}

                this.ObjectStore.CurrentTransactionDomain.CommitTransaction(createdTransaction);
            }
            catch (Exception)
            {
                this.ObjectStore.CurrentTransactionDomain.RollbackTransaction(createdTransaction);
            }
        }

        protected override void FillWithPresets()
        {
            this.NameToParamMap.Clear();
            foreach (IMadaParameter item in this.MadaParameter.SubParameters)
            {
                // Add throws on a repeated name.
                this.NameToParamMap.Add(item.ParameterName, item);
                this.FirePropertyChanged(item.ParameterName);
            }
        }
        #endregion
    }
}
