/*
 * Tracks ids across processes through tokens added and removed.
 */
using System;

namespace BelneVel.BackupManagerService.Interfaces
{
	internal interface ICrossProcessStorage
	{
		void RemoveValue(Guid token);
		Guid AddValue(string id);
		bool ContainsId(string id);
		void Reset();
	}
}
