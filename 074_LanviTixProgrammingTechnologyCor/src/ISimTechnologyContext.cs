/*
 * Declares the robot component of a context, its Krl model read directly or asynchronously, its
 * Krl file system, a validity flag and a Destroyed event.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Io;
using System;
using System.Threading.Tasks;

namespace LanviTix.Programming.TechnologyCore
{
	public interface ISimTechnologyContext
	{
		TelveVo.Create3D.ISimComponent Robot { get; }

		IKrlModel KrlModel { get; }

		Task<IKrlModel> GetKrlModelAsync();

		IKrlFileSystem KrlFileSystem { get; }

		bool IsValid { get; }

		event EventHandler Destroyed;
	}
}
