/*
 * Exposes the FSoE and PROFIsafe ids of a safety device model as bindable properties, with a hex
 * text form of the FSoE id and flags telling whether each id is active. The constructor subscribes
 * to the model's id-replaced events and to the activation events of the ids present at that
 * moment. The handlers raise PropertyChanged, and the FSoE handler also moves its activation
 * subscription when the model holds a different id object.
 */
using System;
using BelneVel.Common.ViewModel;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Interfaces;





namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    public class DeviceManagementWorkVisualVM : PropertyChangedNotifier, IDeviceManagementWorkVisualVm, IDisposable
    {
        private readonly ISafetyDeviceManagementData model;

        /// <summary>
        /// The FSoE id object whose ActivationChanged this instance is subscribed to; it is
        /// compared by reference with model.FsoeId to detect replacement.
        /// </summary>
        private ISafetyIdValueDataInternal fsoeId;

        public DeviceManagementWorkVisualVM(ISafetyDeviceManagementData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this.model = model;

            // Events are wired only for ids present now, so an id that is null here is not
            // observed through the model's change events later.
            if (model.FsoeId != null)
            {
                model.FsoeIdChanged += OnFsoeIdChanged;
                this.fsoeId = model.FsoeId;
                this.fsoeId.ActivationChanged += OnFsoeIdChanged;
            }

            if (model.ProfisafeId != null)
            {
                model.ProfisafeIdChanged += OnProfisafeIdChanged;
                // Unlike FSoE, no field records this id object, and its handler does not move the
                // activation subscription if the model replaces it.
                model.ProfisafeId.ActivationChanged += OnProfisafeIdChanged;
            }
        }

        public ISafetyIdValueDataInternal FsoeId { get { return this.model.FsoeId; } }

        public string HexFsoeId
        {
            get
            {
                if (this.FsoeId == null)
                {
                    return string.Empty;
                }

                // Upper-case hex padded to four digits; for example, a value of 42 gives "0x002A".
                return string.Format("0x{0:X04}", this.FsoeId.Value);
            }
        }

        /// <summary>
        /// This is false when there is no id as well as when the id is inactive.
        /// </summary>
        public bool IsFsoeAvailable { get { return this.FsoeId?.IsActive ?? false; } }

        public bool IsProfisafeAvailable { get { return this.ProfisafeId?.IsActive ?? false; } }

        public ISafetyIdValueDataInternal ProfisafeId { get { return this.model.ProfisafeId; } }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// PROFIsafe handlers are detached according to the id present now, which matters if it was
        /// null at construction and set later. FSoE handlers are detached from the id last subscribed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            this.model.FsoeIdChanged -= OnFsoeIdChanged;
            if (this.fsoeId != null)
            {
                this.fsoeId.ActivationChanged -= OnFsoeIdChanged;
                this.fsoeId = null;
            }

            if (this.model.ProfisafeId != null)
            {
                this.model.ProfisafeIdChanged -= OnProfisafeIdChanged;
                this.model.ProfisafeId.ActivationChanged -= OnProfisafeIdChanged;
            }
        }

        private void OnFsoeIdChanged(object o, EventArgs e)
        {
            // This runs both when the model replaces the id and when the current id's activation
            // changes. Only a different object reference moves the activation handler from the old
            // id to the new one.
            if (!ReferenceEquals(this.fsoeId, this.model.FsoeId))
            {
                if (this.fsoeId != null)
                {
                    this.fsoeId.ActivationChanged -= OnFsoeIdChanged;
                }

                this.fsoeId = this.model.FsoeId;
                if (this.fsoeId != null)
                {
                    this.fsoeId.ActivationChanged += OnFsoeIdChanged;
                }
            }

            // These are raised in both cases because availability, the id and its hex text all
            // derive from model.FsoeId.
            this.FirePropertyChanged("IsFsoeAvailable");
            this.FirePropertyChanged("FsoeId");
            this.FirePropertyChanged("HexFsoeId");
        }

        private void OnProfisafeIdChanged(object o, EventArgs e)
        {
            this.FirePropertyChanged("IsProfisafeAvailable");
            this.FirePropertyChanged("ProfisafeId");
        }
    }
}
