using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.Kinematic;
using System;
using System.Drawing;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command class to create a VCP including setting of the image and name of a virtual VCP.
    /// </summary>
    public class CreateCalibrationPrimitiveCommand : CommandBase
    {
        private object image;
        private IGeometricFrame parentFrame;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateCalibrationPrimitiveCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The Object Store</param>
        /// <param name="calibrationPrimitiveType">Type of the calibration primitive.</param>
        /// <param name="position">The position.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="parentFrame">The parent frame.</param>
        /// <param name="image">The image.</param>
        public CreateCalibrationPrimitiveCommand(IObjectStore objectStore, CalibrationPrimitiveType calibrationPrimitiveType, Vector position, Vector direction, IGeometricFrame parentFrame, object image)
            : base(objectStore)
        {
            this.PrimitiveType = calibrationPrimitiveType;
            this.Position = position;
            this.Direction = direction;
            this.ParentFrame = parentFrame;
            this.Image = image;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateCalibrationPrimitiveCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The Object Store</param>
        public CreateCalibrationPrimitiveCommand(IObjectStore objectStore)
            : base(objectStore)
        {
            // This constructor leaves the parent frame unset; executing without a frame fails at
            // the setter check in DoExecute.
            this.Position = Vector.Zero;
            this.Direction = Vector.Zero;
        }

        /// <summary>
        /// Gets the the created calibration primitive on execution.
        /// Otherwise the result is null.
        /// </summary>
        /// <since>5.5</since>
        public IVirtualCalibrationPrimitive CalibrationPrimitive { get; private set; }

        /// <summary>
        /// Gets a name for this command
        /// </summary>
        /// <since>5.5</since>
        public override string CommandName
        {
            get { return "CreateCalibrationPrimitiveCommand"; }
        }

        /// <summary>
        /// Gets or sets the direction.
        /// </summary>
        /// <value>
        /// The direction.
        /// </value>
        /// <since>5.5</since>
        public Vector Direction { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        /// <since>5.5</since>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>
        /// The image (<see cref="System.Drawing.Image"/> or <see cref="Icon"/>).
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException">Value must be either null, Image or Icon.</exception>
        /// <since>5.5</since>
        public object Image
        {
            get
            {
                return this.image;
            }

            set
            {
                // Any type other than Image or Icon is rejected when the value is set, not during
                // execution.
                if (value == null || value is System.Drawing.Image || value is System.Drawing.Icon)
                {
                    this.image = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("value", "Value must be either null, Image or Icon!");
                }
            }
        }

        ///<summary>
        ///Gets or sets the parent frame.
        ///</summary>
        ///<value>
        ///The parent frame.
        ///</value>
        ///<exception cref="ArgumentNullException">The provided ParentFrame must not be null</exception><exception cref="InvalidOperationException">The provided ParentFrame belongs to an invalid PhysicalObject</exception>
        /// <since>5.5</since>
        public IGeometricFrame ParentFrame
        {
            get
            {
                return this.parentFrame;
            }

            set
            {
                // The frame has to be attached to a physical object, because the primitive is
                // added to that object's collection.
                if (value == null)
                {
                    throw new ArgumentNullException("value", "The provided ParentFrame must not be null");
                }

                if (value.PhysicalObject == null)
                {
                    throw new InvalidOperationException("The provided ParentFrame belongs to an invalid PhysicalObject");
                }

                this.parentFrame = value;
            }
        }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        /// <since>5.5</since>
        public Vector Position { get; set; }

        /// <summary>
        /// Gets or sets the type of the primitive.
        /// </summary>
        /// <value>
        /// The type of the primitive.
        /// </value>
        /// <since>5.5</since>
        public CalibrationPrimitiveType PrimitiveType { get; set; }

        /// <inheritdoc cref="CommandBase.DoExecute" />
        /// <since>5.5</since>
        protected override void DoExecute()
        {
            // The frame is passed through the setter again so its checks run at execution time,
            // which also rejects a frame that was never set.
            this.ParentFrame = this.parentFrame;
            IVirtualCalibrationPrimitive calibrationPrimitive = this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IVirtualCalibrationPrimitive)) as IVirtualCalibrationPrimitive;

            calibrationPrimitive.Type = this.PrimitiveType;
            calibrationPrimitive.Position = this.Position;
            calibrationPrimitive.Direction = this.Direction;
            calibrationPrimitive.ParentFrame = this.ParentFrame;
            // The image and name are applied to the instance returned by Add, not to the local
            // object.
            this.CalibrationPrimitive = this.ParentFrame.PhysicalObject.VirtualCalibrationPrimitives.Add(calibrationPrimitive);
            DefaultImageAttribute.SetValue(this.CalibrationPrimitive, this.Image);

            // An empty display name leaves the name that object creation assigned.
            if (!string.IsNullOrEmpty(this.DisplayName))
            {
                this.CalibrationPrimitive.DisplayName = this.DisplayName;
            }
        }
    }
}
