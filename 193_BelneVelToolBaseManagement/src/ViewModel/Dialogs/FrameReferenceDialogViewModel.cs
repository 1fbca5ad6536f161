using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.ToolBaseManagement.Properties;
using BelneVel.ToolBaseManagement.ViewModel.Controls;

namespace BelneVel.ToolBaseManagement.ViewModel.Dialogs
{
    public class FrameReferenceDialogViewModel : FrameDialogViewModel
    {
        private readonly IEnumerable<IExternalOffsetDriver> availableExternalOffsetDrivers;
        private bool adjustKrlFiles;
        private ExternalOffsetDriverReferenceViewModel driverViewModel;
        private IExternalOffsetDriverConnection externalOffsetDriverConnection;
        private bool isExternalOffsetDriverVisible;
        private int originalIndex;

        public FrameReferenceDialogViewModel(string header, [NotNull] IList<int> availableIndexes, [NotNull] IEnumerable<IExternalOffsetDriver> availableDrivers)
            : base(header)
        {
            availableExternalOffsetDrivers = availableDrivers;
            // Index validation checks entered values against this list of free indexes.
            ValidationManager.AvailableIndexes = availableIndexes;

            // Default = minimum available index
            if (availableIndexes.Any())
            {
                // Starts at the smallest free index. With an empty list Index stays 0.
                Index = availableIndexes.Min();
            }
        }

        #region Public properties

        /// <summary>
        ///     Gets or sets a value indicating whether to adjust KRL files.
        /// </summary>
        /// <value>
        ///     <c>true</c> if KRL files need to be adjusted; otherwise, <c>false</c>.
        /// </value>
        public bool AdjustDependantFiles
        {
            // Returns true only while adjustment is actually possible, even if the flag was set
            // earlier.
            get { return adjustKrlFiles && CanAdjustDependantFiles; }
            set
            {
                if (adjustKrlFiles == value)
                {
                    return;
                }

                adjustKrlFiles = value;
                FirePropertyChanged(() => AdjustDependantFiles);
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance can adjust krl files.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance can adjust krl files; otherwise, <c>false</c>.
        /// </value>
        public bool CanAdjustDependantFiles
        {
            // Allowed when the index is unchanged or the new index is free. Index raises no change
            // notification, so bindings refresh this only when OriginalIndex changes.
            get { return OriginalIndex == Index || ValidationManager.AvailableIndexes.Contains(Index); }
        }

        /// <summary>
        ///     Gets or sets the driver view model.
        /// </summary>
        /// <value>
        ///     The driver view model.
        /// </value>
        public ExternalOffsetDriverReferenceViewModel DriverViewModel
        {
            get
            {
                // Created lazily from the connection current at first access. Setting
                // ExternalOffsetDriverConnection later does not rebuild it.
                return driverViewModel ??
                       (driverViewModel = new ExternalOffsetDriverReferenceViewModel(ExternalOffsetDriverConnection, availableExternalOffsetDrivers));
            }
            set
            {
                if (driverViewModel == value)
                {
                    return;
                }

                driverViewModel = value;
                FirePropertyChanged(() => DriverViewModel);
            }
        }

        /// <summary>
        ///     Gets or sets the external offset driver connection.
        /// </summary>
        /// <value>
        ///     The external offset driver connection.
        /// </value>
        public IExternalOffsetDriverConnection ExternalOffsetDriverConnection
        {
            get { return externalOffsetDriverConnection; }
            set
            {
                if (externalOffsetDriverConnection == value)
                {
                    return;
                }

                externalOffsetDriverConnection = value;
                FirePropertyChanged(() => ExternalOffsetDriverConnection);
            }
        }

        /// <summary>
        ///     Gets or sets the index.
        /// </summary>
        /// <value>
        ///     The index.
        /// </value>
        public int Index { get; set; }

        /// <summary>
        ///     Gets a value indicating whether [is ExternalOffsetDriver visible].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [is ExternalOffsetDriver visible]; otherwise, <c>false</c>.
        /// </value>
        public bool IsExternalOffsetDriverVisible
        {
            get { return isExternalOffsetDriverVisible; }
            set
            {
                isExternalOffsetDriverVisible = value;
                FirePropertyChanged(() => IsExternalOffsetDriverVisible);
            }
        }

        /// <summary>
        ///     Gets or sets the index that is currently set as reference. May be used to determin if file references need to be
        ///     changed.
        /// </summary>
        /// <value>
        ///     The index is set as reference.
        /// </value>
        public int OriginalIndex
        {
            get { return originalIndex; }
            set
            {
                if (originalIndex == value)
                {
                    return;
                }

                originalIndex = value;
                FirePropertyChanged(() => OriginalIndex);
                FirePropertyChanged(() => CanAdjustDependantFiles);
                FirePropertyChanged(() => AdjustDependantFiles);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        ///     Validates the index
        /// </summary>
        /// <param name="text">The new value</param>
        /// <param name="propertyName">The name of the property.</param>
        public string IndexValidate(string text, string propertyName)
        {
            return ValidationManager.IndexValidate(text, propertyName);
        }

        /// <summary>
        ///     In the dialog, the Ok button should only be visible if the frame dialog and and
        ///     ExternalOffsetDriver reference are valid.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </returns>
        protected override bool CanApply()
        {
            // The driver reference must be valid too. Reading DriverViewModel here may create it.
            return base.CanApply() && DriverViewModel.IsValid;
        }

        /// <summary>
        /// Generate frame name according to the frame type
        /// </summary>
        /// <returns>A default frame name.</returns>
        protected override string GetFrameDefaultName()
        {
            return Resources.Base;
        }

        /// <summary>
        /// Generate frame name according to the frame type
        /// </summary>
        /// <param name="physicalObject">The physical object.</param>
        /// <returns>
        /// A unique frame name.
        /// </returns>
        protected override string GetFrameUniqueName(IPhysicalObject physicalObject)
        {
            // Bases always get the same default name, and the physical object is not used.
            return GetFrameDefaultName();
        }

        #endregion
    }
}
