/*
 * Hands out running numbers counted separately per key, starting at 1: calls with "a", "a", "b"
 * return 1, 2, 1.
 */
using System.Collections.Generic;
using BelneVel.Krl;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.MadaConfiguration.FileGenerators
{
	public class IdManager
	{
		readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		public int NewId(string item)
		{
			if(!ids.ContainsKey(item))
			{
				ids[item] = 0;
			}
			return ++ids[item];
		}
	}
}
