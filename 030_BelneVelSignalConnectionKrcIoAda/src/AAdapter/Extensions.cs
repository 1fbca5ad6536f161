/*
 * Maps IEC data types to a broad signal class and back by bit width, and loads and saves an
 * adapter's signal tree as nested signal groups in the object store. Load walks the stored groups
 * depth first: it creates a tree item through the adapter for each group, loads that group's
 * declarations into it, calls SignalsLoaded, then recurses, and the adapter's events stay
 * suppressed throughout. Save goes the other way: it creates a child group per node, writes the
 * node's properties, recurses into the child nodes, then adds declarations for the signals whose
 * Persist is true.
 */
using JetBrains.Annotations;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.SignalConnection;

using BelneVel.AtomsServices.Commands;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.Enums;
using System.Collections.Generic;


namespace BelneVel.SignalConnection.KrcIoAdapter.AAdapter
{
    internal static class Extensions
	{
		/// <summary>
		/// Keeps the type when its class is Unknown or the new length is zero; otherwise picks the
		/// smallest type of the same class that fits. Example: Word with 8 gives Byte, Int with 20
		/// gives DInt, any known class with 1 gives Bool, and a negative length throws in
		/// CreateIecType.
		/// </summary>
		public static IecType Adjust([NotNull] this IecType dataType, int newLength)
		{
			var           signalClass = dataType.GetSignalClass();

			if ((signalClass == SignalClass.Unknown) || (newLength == 0))
			{
				return dataType;
			}


			return signalClass.CreateIecType(newLength);
		}


		/// <summary>
		/// A length of zero or less throws. A length of 1 gives Bool whatever the class. Lengths
		/// above 64, or the Unknown class, fall through to None. Example: Float with 20 gives Real,
		/// and Unsigned with 40 gives ULInt.
		/// </summary>
		public static IecType CreateIecType(this SignalClass signalClass, int bitLength)
		{
			if (bitLength <= 0)
			{
				throw new System.ArgumentException("bitLength <= 0");
			}

			if (bitLength == 1)
			{
				return IecType.Bool;
			}

			switch (signalClass)
			{
				case SignalClass.Digital:
				{
					if (bitLength <= 8)
					{
						return IecType.Byte;
					}
					if (bitLength <= 16)
					{
						return IecType.Word;
					}
					if (bitLength <= 32)
					{
						return IecType.DWord;
					}
					if (bitLength <= 64)
					{
						return IecType.LWord;
					}
					break;
				}

				case SignalClass.Float:
				{
					if (bitLength <= 32)
					{
						return IecType.Real;
					}
					if (bitLength <= 64)
					{
						return IecType.Double;
					}
					break;
				}

				case SignalClass.Signed:
				{
					if (bitLength <= 8)
					{
						return IecType.SInt;
					}
					if (bitLength <= 16)
					{
						return IecType.Int;
					}
					if (bitLength <= 32)
					{
						return IecType.DInt;
					}
					if (bitLength <= 64)
					{
						return IecType.LInt;
					}
					break;
				}

				case SignalClass.Unsigned:
				{
					if (bitLength <= 8)
					{
						return IecType.USInt;
					}
					if (bitLength <= 16)
					{
						return IecType.UInt;
					}
					if (bitLength <= 32)
					{
						return IecType.UDInt;
					}
					if (bitLength <= 64)
					{
						return IecType.ULInt;
					}
					break;
				}
			}


			return IecType.None;
		}


		/// <summary>
		/// Bool counts as Digital, so Adjust(Bool, 8) gives Byte. Any type not listed, such as
		/// None, maps to Unknown, and Adjust then returns it unchanged.
		/// </summary>
		public static SignalClass GetSignalClass(this IecType dataType)
		{
			switch (dataType)
			{
				case IecType.Bool:
				case IecType.Byte:
				case IecType.Word:
				case IecType.DWord:
				case IecType.LWord:
					return SignalClass.Digital;


				case IecType.SInt:
				case IecType.Int:
				case IecType.DInt:
				case IecType.LInt:
					return SignalClass.Signed;


				case IecType.USInt:
				case IecType.UInt:
				case IecType.UDInt:
				case IecType.ULInt:
					return SignalClass.Unsigned;


				case IecType.Real:
				case IecType.Double:
					return  SignalClass.Float;
			}


			return  SignalClass.Unknown;
		}

		/// <summary>
		/// Only the digital, signed and unsigned FDT types are mapped; every other value throws an
		/// ArgumentException that names it.
		/// </summary>
		public static SignalClass GetSignalClass(this FdtSignalType signalType)
		{
			switch (signalType)
			{
				case FdtSignalType.Digital:
					return SignalClass.Digital;
				case FdtSignalType.SignedInteger:
					return SignalClass.Signed;
				case FdtSignalType.UnsignedInteger:
					return SignalClass.Unsigned;
				default:
					throw new System.ArgumentException("SignalType " + signalType + " is not supported!");
			}
		}

		/// <summary>
		/// Returns null for a null controller. Otherwise returns the group with the given name,
		/// creating it inside a transaction if it is absent. If creation throws, the error is
		/// logged, the transaction is rolled back and null is returned.
		/// </summary>
		public static ISignalsGroup GetSignalsGroupStorage(this IDeviceController deviceController, IObjectStore objectStore, [NotNull] string name)
		{
			ISignalsGroup    group                  = null;

            if (deviceController == null)
            {
                return group;
            }

            if (deviceController.SignalGroups.Contains(name))
			{
				group                             = deviceController.SignalGroups[name];
			}


			if (group == null)
			{
				var        transaction            = objectStore.CurrentTransactionDomain.StartTransactionIf("Create Storage");

				try
				{
					var    addSignalsGroupCmd     = new AddSignalsGroupCommand(objectStore)
						                                {
							                                DeviceController    = deviceController,
							                                SystemName          = name,
						                                };


					addSignalsGroupCmd.Execute();

			        group                         = addSignalsGroupCmd.CreatedSignalsGroup;

					objectStore.CurrentTransactionDomain.CommitTransaction(transaction);
				}

				catch (System.Exception e)
				{
					DebugLogger.WriteError(e);
					objectStore.CurrentTransactionDomain.RollbackTransaction(transaction);
				}
			}


			return group;
		}


		/// <summary>
		/// A null storage resets the adapter with true instead of loading. When CreateTreeItem
		/// returns null for a group, that group is skipped together with all its subgroups. An item
		/// already in nodes is not added twice, but the group's signals are still loaded into it
		/// again.
		/// </summary>
		public static void Load<S>(this ICollection<ATreeItem<S>> nodes, AAdapter<S> owner, ATreeItem<S> parent, ISignalsGroup storage)
			where S : ASignal<S>
		{
			if (storage == null)
			{
				owner.Reset(true);
			}
			else
			{
			    foreach (var subSignalsGroup in storage.SignalGroups)
			    {
			        var treeItem  = owner.CreateTreeItem(parent, subSignalsGroup);

			        if (treeItem != null)
			        {
			            if (!nodes.Contains(treeItem))
			            {
			                nodes.Add(treeItem);
			            }

			            foreach (var signal in subSignalsGroup.Signals)
			            {
			                treeItem.LoadSignal(owner, signal);
			            }

			            // SignalsLoaded runs before the item's child groups are read, so at that
			            // point no children from this pass have been loaded.
			            treeItem.SignalsLoaded();

			            Load(treeItem.Nodes, owner, treeItem, subSignalsGroup);
			        }
                }
			}
		}


		/// <summary>
		/// The adapter's events stay suppressed for the whole load and are resumed in finally, so
		/// events queued during loading are replayed even if loading throws.
		/// </summary>
		public static void Load<S>(this AAdapter<S> adapter)
			where S : ASignal<S>
		{
			adapter.SuppressEvents();
			try
			{
				Load(adapter.RootNode.Nodes, adapter, adapter.RootNode, adapter.Storage);
			}
			finally
			{
				adapter.ResumeEvents();
			}
		}


        /// <summary>
        /// Creates a new child group under storage for every node, and no group is removed here. A
        /// node's properties are written before its child nodes, and its signals are saved after
        /// them.
        /// </summary>
        public static void Save<S>(this IEnumerable<ATreeItem<S>> nodes, AAdapter<S> owner, ISignalsGroup storage)
			where S : ASignal<S>
		{
			foreach (var node in nodes)
			{
				var       addStorageCmd         = new AddSignalsGroupCommand(owner.ObjectStore)
					                                        {
						                                        ParentSignalsGroup        = storage,
					                                        };


				addStorageCmd.Execute();

				node.SaveProperties(owner, addStorageCmd.CreatedSignalsGroup);

				Save(node.Nodes, owner, addStorageCmd.CreatedSignalsGroup);


				foreach (var impSignal in node.Items)
				{
					// Signals whose Persist is false are not stored. Each other signal gets a
					// declaration in its node's new group, with its address, name and types
					// converted for storage, and the signal then adds its own properties to that
					// declaration.
					if (impSignal.Persist)
					{
						var    addDeclarationCmd     = new AddSignalDeclarationCommand(owner.ObjectStore)
							                                        {
                                                                        Address                   = impSignal.DisplayAddress,
								                                        DisplayName               = impSignal.Name,
								                                        IecType                   = impSignal.DataType.ToSyritia(),
								                                        IOType                    = impSignal.IOType.ToSyritia(),
								                                        SignalsGroup              = addStorageCmd.CreatedSignalsGroup,
							                                        };


						addDeclarationCmd.Execute();

						impSignal.SaveProperties(owner, addDeclarationCmd.CreatedSignalDeclaration);
					}
				}
			}
		}
	}
}
