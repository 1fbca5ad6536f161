using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Principal;
using System.Security.Authentication;

namespace BelneVel.Common.ApplicationServices.Interfaces.Authentication {
  /// <summary>
  /// Authentication service defines a class that is to serve as a single point of access to user information.
  /// </summary>
  public interface IAuthenticationService {
    #region Properties

    /// <summary>
    /// Returns an <see cref="IUserInfo"/> object representing the object of the currently logged on user.
    /// </summary>
    /// <remarks>
    /// If no user is logged on the <see cref="IUserInfo.IsDefault"/> is likely to be <c>true</c>.
    /// <br/>
    /// The returned object is likely to be a singleton instance, meaning that repeated calls to this
    /// property may not result in different object references, meaning simple comparisons can be used to
    /// determine user identity.
    /// </remarks>
    IUserInfo CurrentUser { get; }

    /// <summary>
    /// Returns the current lease time - if used. Otherwise TimeSpan will be 0
    /// </summary>
    /// <remarks>
    /// Current Lease time may be ignored today - not used. TBus in future we still don't need a timer
    /// In this case we assume that the PLC is telling us when a user needs to logout!
    /// </remarks>
    TimeSpan CurrentLeaseTime { get; }

    #endregion Properties


    #region Methods

    /// <summary>
    /// Used by application that have user loggin support - but wehich allows the user to work without beeing forced to logon at start-up
    /// </summary>
    void LogOnDefaultUser();

    /// <summary>
    /// Identify if the provided user object represents the "default" user which is used in the absence of other real accounts.
    /// </summary>
    /// <param name="user">an <see cref="IUserInfo"/> object to check</param>
    /// <returns>True if specified user object represents the "default" user</returns>
    bool IsDefaultUser(IUserInfo user);

    /// <summary>
    /// Reset BAmos lease - prevent lease from expireing - if user activity detection nolonger happens
    /// </summary>
    void ResetLease();

    #endregion Methods


    #region Events

    /// <summary>
    /// Raised when <see cref="CurrentUser"/> changes.
    /// </summary>
    /// <remarks>
    /// An event argument object is not provided here. If there is any associated user-state changed data, it will be available via the
    /// normal <see cref="CurrentUser"/> (eg. <see cref="IUserInfo"/> and its <see cref="IUserInfo.UserLevel">UserLevel</see>) property.
    /// </remarks>
    event EventHandler CurrentUserChanged;

    #endregion Events

    /// <summary>
    /// The list of accounts, held apart from whoever is logged on; IsDefaultUser tells the default
    /// account from real ones, which matters because IUserInfo.IsDefault is documented only as
    /// likely true.
    /// </summary>
    IList<IUserInfo> AllKnwonUsers { get; }

    /// <summary>
    /// Separate from CurrentUserChanged: changes to the set of accounts are reported here, a change
    /// of the logged-on user there. The handler type is plain EventHandler, so no change details
    /// travel with the event; handlers re-read AllKnwonUsers.
    /// </summary>
    event EventHandler UserListChanged;

  }
}
