using System;

using JetBrains.Annotations;

using BelneVel.Atoms;

namespace BelneVel.AtomsServices.AccessRights
{
	/// <summary>
	/// Maps between the AccessRights flags and the stored AccessRightMode flags. Each grant and
	/// deny bit maps one to one, so a round trip keeps these eight bits.
	/// </summary>
	public static class AccessRightsConverter
	{
		#region Other members

		/// <summary>
		/// Converts the specified <see cref="AccessRights"/> value into the
		/// corresponding <see cref="AccessRightMode"/> value.
		/// </summary>
		/// <param name="accessRights">The access rights.</param>
		/// <returns>A <see cref="AccessRightMode"/> value corresponding to the given <see cref="AccessRights"/> value.</returns>
		public static AccessRightMode ConvertAccessRights(AccessRights accessRights)
		{
			// Domain bits in the mode are neither read nor set here; use ConvertDomain for those.
			AccessRightMode mode = 0;

			if ((accessRights & AccessRights.GrantVisible) != 0)
			{
				mode |= AccessRightMode.Visible;
			}

			if ((accessRights & AccessRights.GrantWriteable) != 0)
			{
				mode |= AccessRightMode.Writeable;
			}

			if ((accessRights & AccessRights.GrantExpandable) != 0)
			{
				mode |= AccessRightMode.Expandable;
			}

			if ((accessRights & AccessRights.GrantRestorable) != 0)
			{
				mode |= AccessRightMode.Restorable;
			}

			if ((accessRights & AccessRights.DenyVisible) != 0)
			{
				mode |= AccessRightMode.VisibleDenied;
			}

			if ((accessRights & AccessRights.DenyWriteable) != 0)
			{
				mode |= AccessRightMode.WriteableDenied;
			}

			if ((accessRights & AccessRights.DenyExpandable) != 0)
			{
				mode |= AccessRightMode.ExpandableDenied;
			}

			if ((accessRights & AccessRights.DenyRestorable) != 0)
			{
				mode |= AccessRightMode.RestorableDenied;
			}

			return mode;
		}

		/// <summary>
		/// Converts the specified <see cref="AccessRightMode"/> value into the
		/// corresponding <see cref="AccessRights"/> value.
		/// </summary>
		/// <param name="mode">The mode.</param>
		/// <returns>A <see cref="AccessRights"/> value corresponding to the given <see cref="AccessRightMode"/> value.</returns>
		public static AccessRights ConvertAccessRights(AccessRightMode mode)
		{
			AccessRights accessRights = AccessRights.None;

			if ((mode & AccessRightMode.Visible) != 0)
			{
				accessRights |= AccessRights.GrantVisible;
			}

			if ((mode & AccessRightMode.Writeable) != 0)
			{
				accessRights |= AccessRights.GrantWriteable;
			}

			if ((mode & AccessRightMode.Expandable) != 0)
			{
				accessRights |= AccessRights.GrantExpandable;
			}

			if ((mode & AccessRightMode.Restorable) != 0)
			{
				accessRights |= AccessRights.GrantRestorable;
			}

			if ((mode & AccessRightMode.VisibleDenied) != 0)
			{
				accessRights |= AccessRights.DenyVisible;
			}

			if ((mode & AccessRightMode.WriteableDenied) != 0)
			{
				accessRights |= AccessRights.DenyWriteable;
			}

			if ((mode & AccessRightMode.ExpandableDenied) != 0)
			{
				accessRights |= AccessRights.DenyExpandable;
			}

			if ((mode & AccessRightMode.RestorableDenied) != 0)
			{
				accessRights |= AccessRights.DenyRestorable;
			}

			return accessRights;
		}

		/// <summary>
		/// Converts the specified <see cref="AccessRightMode"/> value into the
		/// corresponding <see cref="AccessRightsDomain"/> value.
		/// </summary>
		/// <param name="accessRightMode">The access right mode.</param>
		/// <returns>A <see cref="AccessRightsDomain"/> value corresponding to the given <see cref="AccessRightMode"/> value.</returns>
		public static AccessRightsDomain ConvertDomain(AccessRightMode accessRightMode)
		{
			// The checks run in the order tool, user, environment, so a mode with several domain
			// bits counts as the first one that matches. For example, ToolSpecific together with
			// EnvironmentSpecific gives Tool.
			if ((accessRightMode & AccessRightMode.ToolSpecific) != 0)
			{
				return AccessRightsDomain.Tool;
			}

			if ((accessRightMode & AccessRightMode.UserSpecific) != 0)
			{
				return AccessRightsDomain.User;
			}

			if ((accessRightMode & AccessRightMode.EnvironmentSpecific) != 0)
			{
				return AccessRightsDomain.Environment;
			}

			// No domain bit set gives None, which also makes IsInDomain(mode, None) true for such
			// a mode.
			return AccessRightsDomain.None;
		}

		/// <summary>
		/// Converts the specified <see cref="AccessRightsDomain"/> value into the
		/// corresponding <see cref="AccessRightMode"/> value.
		/// </summary>
		/// <param name="domain">The domain.</param>
		/// <returns>A <see cref="AccessRightMode"/> value corresponding to the given <see cref="AccessRightsDomain"/> value.</returns>
		/// <exception cref="ArgumentOutOfRangeException">Thrown when the given <see cref="AccessRightsDomain"/> value is out of range.</exception>
		public static AccessRightMode ConvertDomain(AccessRightsDomain domain)
		{
			// This is not the inverse of the other ConvertDomain overload: User has no single mode
			// bit here, so it throws instead of returning a value.
			switch (domain)
			{
				case AccessRightsDomain.None:
					return 0;
				case AccessRightsDomain.Tool:
					return AccessRightMode.ToolSpecific;
				case AccessRightsDomain.User:
					// This case is never reached through IsInDomain, which only converts a mode
					// into a domain.
					throw new InvalidOperationException("domain user is not unique!");
				case AccessRightsDomain.Environment:
					return AccessRightMode.EnvironmentSpecific;
				default:
					throw new ArgumentOutOfRangeException("domain");
			}
		}

		/// <summary>
		/// Checks if the specified <see cref="IAccessRight"/> object belongs
		/// to the environmental domain.
		/// </summary>
		/// <param name="accessRight">The access right to check.</param>
		/// <returns><see langword="true"/> if the specified access right object
		/// belongs to the environmental domain; otherwise <see langword="false"/>.</returns>
		public static bool IsEnvironmentRight([NotNull] IAccessRight accessRight)
		{
			if (accessRight == null)
			{
				throw new ArgumentNullException("accessRight");
			}

			return IsEnvironmentRight(accessRight.Mode);
		}

		/// <summary>
		/// Checks if the specified <see cref="AccessRightMode"/> value belongs
		/// to the environmental domain.
		/// </summary>
		/// <param name="accessRightMode">The access right mode to check.</param>
		/// <returns><see langword="true"/> if the specified access right mode value
		/// belongs to the environmental domain; otherwise <see langword="false"/>.</returns>
		public static bool IsEnvironmentRight(AccessRightMode accessRightMode)
		{
			return IsInDomain(accessRightMode, AccessRightsDomain.Environment);
		}

		/// <summary>
		/// Checks if the specified <see cref="IAccessRight"/> object belongs
		/// to the specified domain.
		/// </summary>
		/// <param name="accessRight">The access right to check.</param>
		/// <param name="domain">The domain.</param>
		/// <returns><see langword="true"/> if the specified access right object
		/// belongs to the specified domain; otherwise <see langword="false"/>.</returns>
		public static bool IsInDomain(IAccessRight accessRight, AccessRightsDomain domain)
		{
			if (accessRight == null)
			{
				throw new ArgumentNullException("accessRight");
			}

			return IsInDomain(accessRight.Mode, domain);
		}

		/// <summary>
		/// Checks if the specified <see cref="AccessRightMode"/> value belongs
		/// to the specified domain.
		/// </summary>
		/// <param name="accessRightMode">The access right mode to check.</param>
		/// <param name="domain">The domain.</param>
		/// <returns><see langword="true"/> if the specified access right mode value
		/// belongs to the specified domain; otherwise <see langword="false"/>.</returns>
		public static bool IsInDomain(AccessRightMode accessRightMode, AccessRightsDomain domain)
		{
			// Membership is decided by the single domain ConvertDomain picks, so a mode that has
			// both ToolSpecific and UserSpecific is never a user right.
			return ConvertDomain(accessRightMode) == domain;
		}

		/// <summary>
		/// Checks if the specified <see cref="IAccessRight"/> object belongs
		/// to the tool domain.
		/// </summary>
		/// <param name="accessRight">The access right to check.</param>
		/// <returns><see langword="true"/> if the specified access right objectbelongs
		/// to the tool domain; otherwise <see langword="false"/>.</returns>
		public static bool IsToolRight([NotNull] IAccessRight accessRight)
		{
			if (accessRight == null)
			{
				throw new ArgumentNullException("accessRight");
			}

			return IsToolRight(accessRight.Mode);
		}

		/// <summary>
		/// Checks if the specified <see cref="AccessRightMode"/> value belongs
		/// to the tool domain.
		/// </summary>
		/// <param name="accessRightMode">The access right mode to check.</param>
		/// <returns><see langword="true"/> if the specified access right mode value
		/// belongs to the tool domain; otherwise <see langword="false"/>.</returns>
		public static bool IsToolRight(AccessRightMode accessRightMode)
		{
			return IsInDomain(accessRightMode, AccessRightsDomain.Tool);
		}

		/// <summary>
		/// Checks if the specified <see cref="IAccessRight"/> object belongs
		/// to the user domain.
		/// </summary>
		/// <param name="accessRight">The access right to check.</param>
		/// <returns><see langword="true"/> if the specified access right object
		/// belongs to the user domain; otherwise <see langword="false"/>.</returns>
		public static bool IsUserRight([NotNull] IAccessRight accessRight)
		{
			if (accessRight == null)
			{
				throw new ArgumentNullException("accessRight");
			}

			return IsUserRight(accessRight.Mode);
		}

		/// <summary>
		/// Checks if the specified <see cref="AccessRightMode"/> value belongs
		/// to the user domain.
		/// </summary>
		/// <param name="accessRightMode">The access right mode to check.</param>
		/// <returns><see langword="true"/> if the specified access right mode value
		/// belongs to the user domain; otherwise <see langword="false"/>.</returns>
		public static bool IsUserRight(AccessRightMode accessRightMode)
		{
			return IsInDomain(accessRightMode, AccessRightsDomain.User);
		}

		#endregion
	}
}
