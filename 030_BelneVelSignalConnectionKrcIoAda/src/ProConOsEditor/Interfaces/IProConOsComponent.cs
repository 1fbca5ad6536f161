using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Remoting;

using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.AtomsServicesInterfaces;

using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;

using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.Logging;

using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;

namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.Interfaces
{
    /// <summary>
    /// Editor interface for the ProConOsEditor.
    /// </summary>
    public interface IProConOsComponent
    {
        /// <summary>
        /// Gets the active controller.
        /// </summary>
        /// <value>The selected controller.</value>
        IDeviceController ActiveController { get; }

        /// <summary>
        /// Gets the context of the active controller, if there is one.
        /// If there is no active controller or no context could be found, the current context is returned.
        /// </summary>
        IContext ActiveControllerContext { get; }

        /// <summary>
        /// Provides access to the atoms services.
        /// </summary>
        IAtomsServices AtomsServices { get; }

        /// <summary>
        /// Gets the caption of the AtomEditorBase.
        /// </summary>
        /// <returns>
        /// returns a string with the Caption
        /// </returns>
        string Caption { [ExcludeFromAutomaticTest] get; }

        /// <summary>
        /// provides List with actions/menu entries for AtomEditor/CommandManager
        /// </summary>
        IEnumerable Commands { get; }

        /// <summary>
        /// provides the commen resource service
        /// </summary>
        ICommonResourceService2 CommonResourceService { get; }

        /// <summary>
        /// provides ISyritiaComponentFramework
        /// </summary>
        ISyritiaComponentFramework ComponentFramework { get; }

        /// <summary>
        /// provides the ISyritiaConfigurationService
        /// </summary>
        ISyritiaConfigurationService ConfigurationService { get; }

        /// <summary>
        /// provides services
        /// </summary>
        IContainer Container { get; }

        /// <summary>
        /// Provides access to the <see cref="IDefaultFileProvider" /> service.
        /// </summary>
        IDefaultFileProvider DefaultFileProvider { get; }

        /// <summary>
        /// Provides access to the <see cref="IExternalFileProvider" />.
        /// </summary>
        IExternalFileProvider ExternalFileProvider { get; }

        /// <summary>
        /// Provides access to the <see cref="IFileModelWrapperProvider" />.
        /// </summary>
        IFileModelWrapperProvider FileModelWrapperProvider { get; }

        /// <summary>
        /// Provides the IsEditorOpen property.
        /// </summary>
        /// <value>The CdiEditorOpen.</value>
        bool IsEditorOpen { get; }

        /// <summary>
        /// Provides the IMessageLogger service.
        /// </summary>
        /// <value>The messageLogger.</value>
        IMessageLogger MessageLog { get; }

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>The model.</value>
        IPlatformModel Model { get; }

        /// <summary>
        /// provides the type <see cref="IObjectStore" />, which is an entity repository.
        /// </summary>
        IObjectStore ObjectStore { get; }

        /// <summary>
        /// Gets the post processors.
        /// </summary>
        /// <value>The post processors.</value>
        IList<IPostProcessor<IPlatformModel>> PostProcessors { get; }

        /// <summary>
        /// Gets or sets the profile.
        /// </summary>
        /// <value>The profile.</value>
        ITransformationProfile Profile { get; set; }

        /// <summary>
        /// Gets or sets the site.
        /// </summary>
        /// <value>
        /// The <see cref="ISite" /> being managed by this atom editor or <see langword="null" />
        ///            if the component has not been added to a container.
        /// </value>
        /// <inheritdoc cref="ISite" />
        ISite Site { get; set; }

        /// <summary>
        /// Gets the text gen engine.
        /// </summary>
        /// <value>The text gen engine.</value>
        ITextTransformationEngine TextEngine { get; }

        /// <summary>
        /// Provides the transaction service.
        /// </summary>
        /// <value>The transaction service.</value>
        ITransactionService TransactionService { get; }

        /// <summary>
        /// provides the UI framework
        /// </summary>
        IUIFramework2 UiFramework { get; }

        event EventHandler Disposed;

        /// <summary>
        /// Creates an object that contains all the relevant information required to generate a proxy used to communicate with a remote object.
        /// </summary>
        /// <param name="requestedType">The <see cref="Type" /> of the object that the new <see cref="ObjRef" /> will reference.</param>
        /// <returns>Information required to generate a proxy.</returns>
        ObjRef CreateObjRef(Type requestedType);

        /// <summary>
        /// This is the factory method of view models.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <returns>The view model.</returns>
        IProConOsEditorViewModel CreateViewModel(IDeviceController deviceController);

        /// <inheritdoc />
        void Dispose();

        /// <summary>
        /// Obtains a lifetime service object to control the lifetime policy for this instance.
        /// </summary>
        /// <returns>
        /// An object of type <see cref="T:System.Runtime.Remoting.Lifetime.ILease" /> used to control the lifetime policy for this instance. This is the current lifetime service object for this instance if one exists; otherwise, a new lifetime service object initialized to the value of the <see cref="P:System.Runtime.Remoting.Lifetime.LifetimeServices.LeaseManagerPollTime" /> property.
        /// </returns>
        /// <exception cref="T:System.Security.SecurityException">The immediate caller does not have infrastructure permission. </exception>
        /// <PermissionSet>
        ///   <IPermission
        ///       class="System.Security.Permissions.SecurityPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"
        ///       version="1"
        ///       Flags="Infrastructure" />
        /// </PermissionSet>
        object GetLifetimeService();

        /// <summary>
        /// Returns transformers for a controller.
        /// </summary>
        /// <typeparam name="T">
        /// The type of file for which the Transformers are obtained.
        /// </typeparam>
        /// <returns>The transformers for the active controller.</returns>
        IList<ITransformer<T, IPlatformModel>> GetTransformer<T>();

        /// <summary>
        /// Determines whether the specified device controller has Pro Con Os option.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <returns><c>true</c> if the device controller has a valid ProConOs option; otherwise, <c>false</c>.</returns>
        bool HasValidProConOsOption([CanBeNull] IDeviceController deviceController);

        /// <summary>
        /// Override this method and put here any initialization
        /// code typically found in the constructor of
        /// <see cref="T:System.Windows.Forms.Control">controls</see>.In the final implementation, the code of constructor is commented out and instead this method is called during the construction.
        /// Every initialization code within this method can be automatically tested correctly using the <see cref="T:LANDALIA.CoreUtil.Testing.IUnitTestObjectFactory">UnitTestObjectFactory</see>.
        /// To achieve this, the factory will (want special implementation) rerun the constructor and this method (it must call this method as its first statement).
        /// This process is rather complex, because associated mock objects must
        /// be created and injected for each re-construction. The advantage is,
        /// that the control-under-test is completely initialized and isolated
        /// for accompanying tests.
        /// </summary>
        [ExcludeFromAutomaticTest]
        void Initialize();

        /// <summary>
        /// Obtains a lifetime service object to control the lifetime policy for this instance.
        /// </summary>
        /// <returns>
        /// The current <see cref="T:System.Runtime.Remoting.Lifetime.ILease" /> used to control the lifetime policy for this instance.
        /// </returns>
        /// <PermissionSet>
        ///   <IPermission
        ///       class="System.Security.Permissions.SecurityPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"
        ///       version="1"
        ///       Flags="Infrastructure" />
        /// </PermissionSet>
        object InitializeLifetimeService();

        /// <summary>
        /// Opens the IComponent and opens an IView, which displays the IComponent.
        /// </summary>
        void Open();

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        /// <PermissionSet>
        ///   <IPermission
        ///       class="System.Security.Permissions.SecurityPermission, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"
        ///       version="1"
        ///       Flags="UnmanagedCode" />
        /// </PermissionSet>
        string ToString();
    }
}
