/*
 * Parses a module difference block into a tree of APIs, modules and submodules. Apis reads the API
 * count at offset 6 on first access and caches the tree. Each nested constructor reads its fields
 * from the shared byte array and advances the same position passed by reference, so each sibling
 * starts where the previous one ended.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio {
	public class ModuleDiffBlock: PnioBlock
	{
		private Api[] apis;

		internal ModuleDiffBlock(byte[] data):base(data) 
		{}

		public Api[] Apis
		{
			get
			{
				if (apis == null)
				{
					int count = 6;
					ushort numberOfApis = Bytes.ReadUshort(ref count);
					apis = new Api[numberOfApis];
					for (int i = 0; i < numberOfApis; i++)
						apis[i] = new Api(Bytes, ref count);
				}
				return apis;
			}
		}

		public class Api
		{
			internal Api(byte[] data, ref int pos)
			{
				ApiNo = data.ReadUint(ref pos);
				ushort numberOfModules = data.ReadUshort(ref pos);
				Modules = new Module[numberOfModules];
				for (int i = 0; i < numberOfModules; i++)
				{
					Modules[i]=new Module(data,ref pos);
				}
			}

			/// <summary>
			///Uint32 ApiNo
			/// </summary>
			public uint ApiNo { get; set; }

			public Module[] Modules { get; set; }
		}

		public class Module
		{
			public Module(byte[] data, ref int pos)
			{
				// Read order is fixed: slot 2 bytes, ident 4, state 2, submodule count 2, then 8
				// bytes per submodule. Example: a module with one submodule takes 10 + 8 = 18
				// bytes.
				SlotNumber = data.ReadUshort(ref pos);
				ModuleIdentNumber = data.ReadUint(ref pos);
				ModuleState = (ModuleState)data.ReadUshort(ref pos);
				ushort numberOfSubmodules = data.ReadUshort(ref pos);
				Submodules = new Submodule[numberOfSubmodules];
				for (int i = 0; i < numberOfSubmodules; i++)
				{
					Submodules[i]=new Submodule(data,ref pos);
				}
			}

			public uint ModuleIdentNumber { get; set; }

			public ModuleState ModuleState { get; set; }

			public ushort SlotNumber { get; set; }

			public Submodule[] Submodules { get; set; }
		}

		public class Submodule
		{
			internal Submodule(byte[] data, ref int pos)
			{
				SubslotNumber = data.ReadUshort(ref pos);
				SubmoduleIdentNumber = data.ReadUint(ref pos);
				SubmoduleState = new SubmoduleState(data.ReadByteArray(ref pos, 2));
			}

			public uint SubmoduleIdentNumber { get; set; }
			public SubmoduleState SubmoduleState { get; set; }
			public ushort SubslotNumber { get; set; }
		}

	}
}
