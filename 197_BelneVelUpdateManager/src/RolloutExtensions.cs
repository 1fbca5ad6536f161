/*
 * Wraps adding a connection target to a rollout in a try pattern that reports failure through its
 * return value instead of throwing.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager
{
	public static class RolloutExtensions
	{
		public static bool TryAddTarget([NotNull] this IRollout rollout, [NotNull] TargetConnectionInfo targetInfo,
			out IRolloutTarget rolloutTarget)
		{
			if (rollout == null) throw new ArgumentNullException("rollout");
			if (targetInfo == null) throw new ArgumentNullException("targetInfo");

			// Any exception from AddTarget is swallowed and reported as false with a null target;
			// only null arguments still throw.
			try
			{
				rolloutTarget = rollout.AddTarget(targetInfo);
				return true;
			}
			catch (Exception)
			{
				rolloutTarget = null;
				return false;
			}
		}
	}
}
