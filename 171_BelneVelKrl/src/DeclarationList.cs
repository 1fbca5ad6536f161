using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BelneVel.Krl.Contexts;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Serialization;


namespace BelneVel.Krl {
	/// <summary>
	/// Represents a list of declarations.
	/// </summary>
	public class DeclarationList : FilePart {

		/// <summary>
		/// A list of declarations.
		/// </summary>
		public List<Declaration> Items { get; set; }

		/// <summary>
		/// True for a public DATA file
		/// </summary>
		public bool Public { get; set; }

		/// <summary>
		/// The number of declarations in this list.
		/// </summary>
		public int Count {
			// Reads straight through to Items, so it throws if Items has been set to null.
			get { return Items.Count; }
		}

		/// <summary>
		/// Constructor to map a list of declarations to its module.
		/// </summary>
		/// <param name="module">The module with which this list is associated.</param>
		/// 
		public DeclarationList(Module module) {
			// The module must be set before enumeration or serialization calls, since ToKrl and
			// GetEnumerations read Module without a null check.
			Module = module;
			Items = new List<Declaration>();
		}

		/// <summary>
		/// USE ONLY, IF YOU KNOW, WHY <br/>
		/// Adds an axis position declaration to the end of the list.
		/// This will not perform any checks on the newly created declaration.
		/// </summary>
		/// <param name="name">The declaration identifier</param>
		/// <param name="axes">The absolute axis values</param>
		public void AddAxisPosition(string name, double[] axes) {
			// Indices 0 to 11 are read unchecked, so the array needs at least 12 values or it
			// throws IndexOutOfRangeException. Values are stored as given, without rounding.
			var aggregate = new Aggregate {
					Components = {
							new AggregateComponent("A1", new ConstantReal(axes[0])),
							new AggregateComponent("A2", new ConstantReal(axes[1])),
							new AggregateComponent("A3", new ConstantReal(axes[2])),
							new AggregateComponent("A4", new ConstantReal(axes[3])),
							new AggregateComponent("A5", new ConstantReal(axes[4])),
							new AggregateComponent("A6", new ConstantReal(axes[5])),
							new AggregateComponent("E1", new ConstantReal(axes[6])),
							new AggregateComponent("E2", new ConstantReal(axes[7])),
							new AggregateComponent("E3", new ConstantReal(axes[8])),
							new AggregateComponent("E4", new ConstantReal(axes[9])),
							new AggregateComponent("E5", new ConstantReal(axes[10])),
							new AggregateComponent("E6", new ConstantReal(axes[11]))
					}
			};

			// Added without the name and duplicate checks of AddDeclaration, so the list can end
			// up with two declarations of one name.
			var dataDeclaration = new DeclarationWithPreset(name,
					new BaseDataType(BaseTypeEnum.E6Axis), new ConstantAggregate(aggregate));
			Items.Add(dataDeclaration);
		}

		/// <summary>
		/// Add the given declaration add the end of the list.
		/// </summary>
		/// <param name="declaration"></param>
		public void AddDeclaration(Declaration declaration) {
			// Three separate duplicate checks: the same instance, a single identifier already
			// present, or any identifier of a multi-id declaration colliding with an existing one.
			// All names are compared case-sensitively.
			if (Items.Contains(declaration)) {
				throw new ArgumentException("Declaration already present in DeclarationList", nameof(declaration));
			}
			var givenIdDecl = declaration as IIdentifiable;
			if (givenIdDecl != null && Items.OfType<IIdentifiable>().Any(idDecl => idDecl.Id.Name == givenIdDecl.Id.Name)) {
				throw new ArgumentException("Declaration already present in DeclarationList", nameof(declaration));
			}
			var givenDeclWoPreset = declaration as DeclarationWithoutPreset;
			// A new multi-id declaration is only compared with the first identifier of each
			// existing declaration, because IIdentifiable.Id is used rather than GetIds.
			if (givenDeclWoPreset != null && Items.OfType<IIdentifiable>().Any(idDecl => givenDeclWoPreset.Ids.Any(givenId => idDecl.Id.Name == givenId.Name))) {
				throw new ArgumentException("Declaration already present in DeclarationList", nameof(declaration));
			}
			Items.Add(declaration);
		}

		/// <summary>
		/// Appends as is and returns the argument, so callers can chain the call. Duplicates are
		/// not rejected.
		/// </summary>
		public Declaration AddDeclarationWithoutCheck(Declaration declaration) {
			Items.Add(declaration);
			return declaration;
		}

		public Enumeration AddEnum(string name, params string[] ids) {
			var enumDeclaration = new Enumeration {
					Name = name
			};
			// The items keep the order of ids. A duplicate enum name makes AddDeclaration throw
			// ArgumentException.
			enumDeclaration.Items.AddRange(ids.Select(n => new EnumerationItem(n)));
			AddDeclaration(enumDeclaration);
			return enumDeclaration;
		}

		/// <summary>
		/// Adds a declaration to the end of the list with a simple point with axes values.
		/// </summary>
		/// <param name="name">The name of the declaration.</param>
		/// <param name="axes">The absolute axis value. This array must consist of 12 values.</param>
		/// <returns>The declaration added to the list.</returns>
		public DeclarationWithPreset AddPointToDeclaration(string name, double[] axes) {
			// RoundAxes writes the rounded values back into the caller's array, so that array is
			// changed too. For example, 12.345678951 becomes 12.3456790.
			axes = RoundAxes(axes, 7);
			var aggregate = new Aggregate {
					Components = {
							new AggregateComponent("A1", new ConstantReal(axes[0])),
							new AggregateComponent("A2", new ConstantReal(axes[1])),
							new AggregateComponent("A3", new ConstantReal(axes[2])),
							new AggregateComponent("A4", new ConstantReal(axes[3])),
							new AggregateComponent("A5", new ConstantReal(axes[4])),
							new AggregateComponent("A6", new ConstantReal(axes[5])),
							new AggregateComponent("E1", new ConstantReal(axes[6])),
							new AggregateComponent("E2", new ConstantReal(axes[7])),
							new AggregateComponent("E3", new ConstantReal(axes[8])),
							new AggregateComponent("E4", new ConstantReal(axes[9])),
							new AggregateComponent("E5", new ConstantReal(axes[10])),
							new AggregateComponent("E6", new ConstantReal(axes[11]))
					}
			};

			var dataDeclaration = new DeclarationWithPreset(name,
					new BaseDataType(BaseTypeEnum.E6Axis), new ConstantAggregate(aggregate));
			// Like AddAxisPosition, this appends without any duplicate check.
			Items.Add(dataDeclaration);
			return dataDeclaration;
		}

		/// <summary>
		/// A negative from or to wraps around when cast to uint. For example, -1 becomes
		/// 4294967295.
		/// </summary>
		public Signal AddSignal(string name, bool input, int from, int? to) {
			var signal = new Signal(name) {
					StartIo = new Io {
							In = input,
							Index = (uint) from,
							Analog = false
					}
			};
			// With no end index the signal stays a single I/O. Both ends use the same direction
			// and are always digital.
			if (to != null) {
				signal.EndIo = new Io {
						In = input,
						Index = (uint) to.Value,
						Analog = false
				};
			}
			AddDeclaration(signal);
			return signal;
		}

		/// <summary>
		/// Every id shares one StrucItem, so all members get the same base type.
		/// </summary>
		public Struc AddStruc(string name, BaseTypeEnum dataType, params string[] ids) {
			var strucItem = new StrucItem { Type = new BaseDataType(dataType) };
			foreach (var id in ids) {
				strucItem.Items.Add(new Id(id));
			}

			var struc = new Struc { Name = name };
			struc.Items.Add(strucItem);

			AddDeclaration(struc);
			return struc;
		}

		/// <summary>
		/// Each value in size becomes one array dimension. Not checked for duplicate names.
		/// </summary>
		public DeclarationWithoutPreset ArrayAdd(string name, DataType type, params int[] size) {
			var newDeclaration = new DeclarationWithoutPreset {
					Type = type
			};

			var newId = new Id(name);
			newId.AddIndices(size);
			newDeclaration.Ids.Add(newId);

			Items.Add(newDeclaration);
			return newDeclaration;
		}

		/// <summary>
		/// Adds a preset declaration after the last declaration of the array.
		/// </summary>
		/// <param name="preset">The preset value of the declaration.</param>
		/// <param name="name">The name of the declaration</param>
		/// <param name="indices">The indices of the declaration. Must be of same number as the array discribed by this name.</param>
		public DeclArrayPreset ArrayAddPreset(Interfaces.IConstant preset, string name, params int[] indices) {
			// Creates the preset declaration. Could throw following exceptions:
			// - Declaration of array not found
			// - The found declaration had more than on id.
			// - Number of indices does not fit dimensions of array.
			// - StartIo # is greater than array size.
			var declaration = CreateArrayPreset(preset, name, indices);

			// ArrayGetDeclarations always yields at least the descriptor, because
			// CreateArrayPreset has already succeeded, so Count - 1 is never negative.
			var arrayDeclarations = new List<Declaration>(this.ArrayGetDeclarations(name));
			var lastDeclaration = arrayDeclarations[arrayDeclarations.Count - 1];
			var lastDeclarationsItemIndex = Items.IndexOf(lastDeclaration);
			// Inserting right after the block keeps the array's declarations together.
			// ArrayGetDeclarations stops at the first unrelated declaration, so this matters.
			Items.Insert(lastDeclarationsItemIndex + 1, declaration);
			return declaration;
		}

		/// <summary>
		/// Adds a preset declaration after the last declaration of the array.
		/// </summary>
		/// <param name="preset">The preset value of the declaration.</param>
		/// <param name="name">The name of the declaration</param>
		/// <param name="indices">The indices of the declaration. Must be of same number as the array discribed by this name.</param>
		public DeclArrayPreset ArrayAddPreset(Constant preset, string name, params int[] indices) {
			return ArrayAddPreset((Interfaces.IConstant) preset, name, indices);
		}

		/// <summary>
		/// Inserts the preset declaration to an index matching the index arry sorting.
		/// </summary>
		/// <param name="preset">The preset value of the declaration.</param>
		/// <param name="name">The name of the declaration</param>
		/// <param name="indices">The indices of the declaration. Must be of same number as the array discribed by this name.</param>
		public DeclArrayPreset ArrayInsertPresetSorted(Interfaces.IConstant preset, string name, params int[] indices) {
			// Creates the preset declaration. Could throw following exceptions:
			// - Declaration of array not found
			// - The found declaration had more than on id.
			// - Number of indices does not fit dimensions of array.
			// - StartIo # is greater than array size.
			var declaration = CreateArrayPreset(preset, name, indices);

			// Once the array's presets are sorted by index, the new preset goes in behind its
			// sorted predecessor.
			var newItemIndex = FindItemsIndexForSortedInsertion(name, declaration);
			Items.Insert(newItemIndex, declaration);
			return declaration;
		}

		/// <summary>
		/// Inserts the preset declaration to an index matching the index arry sorting.
		/// </summary>
		/// <param name="preset">The preset value of the declaration.</param>
		/// <param name="name">The name of the declaration</param>
		/// <param name="indices">The indices of the declaration. Must be of same number as the array discribed by this name.</param>
		public DeclArrayPreset ArrayInsertPresetSorted(Constant preset, string name, params int[] indices) {
			return ArrayInsertPresetSorted((Interfaces.IConstant) preset, name, indices);
		}

		/// <summary>
		/// Gives all the declarations used to describe the array with the given name. <br />
		/// A declaration is interpreted as belonging to this array as long as they have the same identifier.
		/// </summary>
		/// <param name="name">The name of the array</param>
		/// <returns>An iteration of the declarations. Containing first the array describing declaration, then all prosetted items.</returns>
		public IEnumerable<Declaration> ArrayGetDeclarations(string name) {
			IIdentifiable def = null;
			foreach (var declaration in Items) {
				// Empty lines and fold markers are skipped, so they do not end an array's block.
				if (declaration is DeclarationEmptyLine || declaration is DeclarationFold || declaration is DeclarationFoldEnd) {
					continue;
				}
				// Only the first declaration whose first id matches counts as the descriptor.
				// Presets seen before it are ignored.
				if (def == null && declaration is DeclarationWithoutPreset && (declaration as DeclarationWithoutPreset).Ids.Count > 0 && (declaration as DeclarationWithoutPreset).Ids[0].Name == name) {
					def = declaration as IIdentifiable;
					yield return declaration;
					continue;
				}
				if (declaration is DeclArrayPreset && def != null && (declaration as DeclArrayPreset).IdReference.Name == def.Id.Name) {
					yield return declaration;
					continue;
				}
				// The block ends at the first other declaration after the descriptor, so presets
				// placed later are not found.
				if (def != null) {
					break;
				}
			}
		}

		/// <summary>
		/// Returns a specific preset declaration, defined by its name an lengths of indices.
		/// <para>
		/// Leaving the indices parameter empty will return the descriptor declaration. <br />
		/// A 0 value as an index, will be ignored
		/// </para>
		/// </summary>
		/// <param name="name">The array name to search for</param>
		/// <param name="indices">An array of the indices of the searched preset</param>
		/// <returns>Null, if no preset could be found. Else the found preset.</returns>
		public DeclArrayPreset ArrayGetPreset(string name, params int[] indices) {
			// Throws InvalidOperationException if the array is missing, has several ids, or the
			// index count or bounds are wrong.
			this.ArrayCheckIndexIsValid(name, indices);

			foreach (var arrayPreset in this.ArrayGetPresets(name)) {
				var isEqual = true;
				for (var i = 0; i < indices.GetLength(0); i++) {
					// A 0 means "any index" in this position. A preset whose index here is left
					// empty (null) is still compared at the later positions.
					if (indices[i] != 0) {
						isEqual = arrayPreset.IdReference.Indices[i] != null && arrayPreset.IdReference.Indices[i].GetConstantInt() == indices[i];
					} else {
						// A preset with or without an index at this position is not rejected. The
						// loop continues and keeps the earlier result of isEqual.
						continue;
					}
					if (!isEqual) {
						break;
					}
				}
				if (isEqual) {
					return arrayPreset;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns all the preset declaration, defined by their array name.
		/// </summary>
		/// <param name="name">The array name to search for</param>
		/// <returns>The found presets declatations</returns>
		public IEnumerable<DeclArrayPreset> ArrayGetPresets(string name) {
			// Everything after the descriptor is a DeclArrayPreset, so the cast is safe.
			return this.ArrayGetDeclarations(name).Where(declaration => !(declaration is DeclarationWithoutPreset)).Cast<DeclArrayPreset>();
		}

		/// <summary>
		/// Replaces the preset value of the preset declaration with the given indices.
		/// </summary>
		/// <param name="preset">The preset value of the declaration.</param>
		/// <param name="name">The name of the declaration</param>
		/// <param name="indices">The indices of the declaration. Must be of same number as the array discribed by this name.</param>
		public void ArrayReplacePreset(Constant preset, string name, params int[] indices) {
			this.ArrayCheckIndexIsValid(name, indices);

			foreach (var arrayPreset in this.ArrayGetPresets(name)) {
				var isEqual = true;
				for (var i = 0; i < indices.GetLength(0); i++) {
					var indexExpression = arrayPreset.IdReference.Indices[i];
					// Empty or non-constant indices compare as 0. A searched 0 therefore matches
					// an empty index, for example [1,] matches indices 1 and 0.
					var foundIndex = indexExpression != null && indexExpression.IsConstantInt() ? indexExpression.GetConstantInt() : 0;
					var searchedIndex = indices[i];
					if (foundIndex != searchedIndex) {
						isEqual = false;
						break;
					}
				}
				if (!isEqual) {
					continue;
				}
				// Only the first match is replaced. If nothing matches, nothing happens and no
				// exception is thrown.
				arrayPreset.Constant = preset;
				break;
			}
		}

		/// <summary>
		/// The number of dimensions must stay the same. Only the sizes change, and existing presets
		/// are not checked against the new bounds.
		/// </summary>
		public void ArraySetSizeOf(string name, params int[] indices) {
			var declaration = this.GetDeclaration(name);
			if (declaration == null || !(declaration is DeclarationWithoutPreset)) {
				throw new InvalidOperationException("Declaration of array not found.");
			}
			var arrayDeclaration = declaration as DeclarationWithoutPreset;
			// This rejects any count other than one, including declarations with no ids at all.
			if ((declaration as DeclarationWithoutPreset).Ids.Count != 1) {
				throw new InvalidOperationException("The found declaration had more than on id.");
			}
			if (arrayDeclaration.Ids[0].Indices.Count != indices.GetLength(0)) {
				throw new InvalidOperationException("Number of indices does not fit dimensions of array.");
			}
			arrayDeclaration.Ids[0].SetIndices(indices);
		}

		/// <summary>
		/// Gets a declaration of this list, by its name.
		/// </summary>
		/// <param name="name">The name of the identifier in the declaration.</param>
		/// <returns>null, if no matching declaration could be found. Otherwise the declaration.</returns>
		public Declaration GetDeclaration(string name) {
			foreach (var declaration in Items) {
				// Presets are skipped so that a name lookup finds the descriptor, not an element
				// assignment.
				if (declaration is DeclarationEmptyLine || declaration is DeclarationFold || declaration is DeclarationFoldEnd || declaration is DeclArrayPreset) {
					continue;
				}

				// External declarations are matched by their function name, because they have no
				// Id.
				if (declaration is ExtBase) {
					if ((declaration as ExtBase).Function.Name != name) {
						continue;
					}

					return declaration;
				}

				var item = declaration as IIdentifiable;
				if (item != null && item.Id.Name == name) {
					return declaration;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the last declaration parsed before the given line. The column is ignored, and
		/// null is returned when every declaration precedes the line.
		/// </summary>
		public KrlElement GetElement(int line, int column) {
			Declaration last = null;

			foreach (var declaration in this.Items) {
				// This assumes Items is in parse order.
				if (declaration.ParsedFromLine < line) {
					last = declaration;
					continue;
				}
				return last;
			}

			return null;
		}

		/// <summary>
		/// Returns the enumeration with the given name.
		/// <para>
		/// If an enumeration with the name <paramref name="name"/> can not be found, null will be returned.
		/// <see cref="StringComparison.CurrentCultureIgnoreCase"/> will be used for comparison.
		/// </para>
		/// </summary>
		/// <param name="name">The name of the enumeration to get.</param>
		/// <returns>
		/// The Enumeration object matching the name <paramref name="name"/>, or null, if no such enumeration exists.
		/// </returns>
		public Enumeration GetEnumeration(string name, SearchScope scope) {
			// Culture-sensitive and case-insensitive, unlike GetDeclaration, which is
			// case-sensitive.
			return this.GetEnumerations(scope).FirstOrDefault(enumeration => enumeration.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
		}

		/// <summary>
		/// Gets all enumerations defined in this individual structure.
		/// </summary>
		/// <returns>An iteration of all enumerations defined in this structure.</returns>
		public IEnumerable<Enumeration> GetEnumerations(SearchScope scope) {
			if (scope == SearchScope.Global) {
				foreach (var decl in Items) {
					Enumeration e= decl as Enumeration;
					if (e!= null) {
						// In the global scope, every enumeration of a special module counts as
						// global.
						if (e.Global || Module.IsSpecialModule()) {
							yield return e;
						}
					}
				}
			}
			else {
				foreach (var decl in Items) {
					Enumeration e= decl as Enumeration;
					if (e!= null) {
						yield return e;
					}
				}
				// The ascending scope adds the model's global enumerations after the local ones.
				// Duplicates are not removed.
				if (scope == SearchScope.Ascending && HasModule && Module.HasModel) {
					foreach (var e in Module.Model.GetGlobalEnumerations()) {
						yield return e;
					}
				}
			}
		}

		/// <summary>
		/// Gets a single data declaration in this list by its name.
		/// </summary>
		/// <param name="name">The data name to search for in this list.</param>
		/// <returns>Null, if no matching declaration had been found. Otherwise the found declaration.</returns>
		public DeclarationWithPreset GetFirstVariableWithName(string name) {
			// Case-sensitive. Only DeclarationWithPreset is searched, not multi-id declarations.
			return Items.OfType<DeclarationWithPreset>().FirstOrDefault(item => item.Id.Name == name);
		}

		/// <summary>
		/// Returns the <see cref="IConstantHolding"/> element that has the identifier <paramref name="identifier"/>. <br />
		/// May returns null, if the identifier could not be found.
		/// </summary>
		/// <param name="identifier">The identifier to search for.</param>
		public Interfaces.IConstantHolding GetPreset(string identifier) {
			if (identifier == null) {
				throw new ArgumentNullException(nameof(identifier));
			}

			// The comparison uses the serialized identifier, so for an array preset the indices
			// are included, for example "A[1,2]".
			return Items.OfType<Interfaces.IConstantHolding>().FirstOrDefault(ch => identifier.Equals(ch.Identifier, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// Gets all IdReferences within this data file that use an identifier with the name <paramref name="name"/>.
		/// </summary>
		/// <param name="name">Identifier to search for.</param>
		/// <returns>An iteration of the IdReferences. Empty, if none are present.</returns>
		public IEnumerable<IdReference> GetIdReferences(string name) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			return GetIdReferences().Where(idRef => name.Equals(idRef.Name, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// Gets all IdReferences from system preset declarations within this data file.
		/// </summary>
		/// <returns>An iteration of the IdReferences. Empty, if none are present.</returns>
		public IEnumerable<IdReference> GetIdReferences() {
			foreach (Declaration decl in Items) {
				DeclArrayPreset declPreset = decl as DeclArrayPreset;
				if (declPreset != null) {
					yield return declPreset.IdReference;
				}
			}
		}

		/// <summary>
		/// Tries to find a <see cref="ContextId"/> object, referring to the first declaration that matches the <paramref name="name"/>.
		/// </summary>
		public ContextId GetVariableDeclaration(string name) {
			// Case-insensitive. Throws NullReferenceException if name is null.
			return this.GetVariableDeclarations().FirstOrDefault(d => d.Id.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
		}

		public IEnumerable<ContextId> GetVariableDeclarations() {
			foreach (Declaration decl in this.Items) {
				IIdentifiable identifiableDecl = decl as IIdentifiable;
				if (identifiableDecl == null) {
					continue;
				}
				foreach (var id in identifiableDecl.GetIds()) {
					// Every id of a multi-id declaration yields its own ContextId. The path
					// assumes a ".dat" data file.
					yield return new ContextId { Id=id, Declaration=decl, FromFunction=false, ModulePath = this.Module.Path + ".dat" };
				}
			}
		}

		/// <summary>
		/// Returns all identifiable variables, together with all their references, always as a pair.
		/// </summary>
		public IEnumerable<ContextIdWithReferences> GetVariablesWithReferences() {
			foreach (var varDecl in GetVariableDeclarations()) {
				// ToList takes the references up front, so the pair stays fixed while the caller
				// iterates.
				var refs = GetIdReferences(varDecl.Id.Name).ToList();
				yield return new ContextIdWithReferences(varDecl, refs);
			}
		}

		/// <summary>
		/// Removes the declaration from this list, if it is present.
		/// </summary>
		/// <param name="declaration">The declaration to remove from this list.</param>
		public void RemoveDeclaration(Declaration declaration) {
			if (this.Items.Contains(declaration)) {
				this.Items.Remove(declaration);
			}
		}

		/// <summary>
		/// Replaces the old declaration with the new one, within the declaration list
		/// </summary>
		/// <param name="oldDecl">Item to be replaced. Will be removed from the list.</param>
		/// <param name="newDecl">Item to replace the old one. Must not be null! Use RemoveDeclaration for removal.</param>
		public void ReplaceDeclaration(Declaration oldDecl, Declaration newDecl) {
			// Null is rejected before the list is changed, so a failed call leaves the list
			// untouched.
			if (newDecl == null) {
				throw new InvalidOperationException("New declaration must not be null. To Remove a Declaration use the RemoveDeclaration-Method");
			}
			if (!Items.Contains(oldDecl)) {
				throw new InvalidOperationException("Declaration to be replaced not found in DeclarationList");
			}
			var declIndex = Items.IndexOf(oldDecl);
			// Inserting before removing keeps newDecl at the old position. If newDecl is oldDecl,
			// the first equal entry is removed and one copy remains.
			Items.Insert(declIndex, newDecl);
			RemoveDeclaration(oldDecl);
		}

		public override string ToKrl(Version version, IndentationCounter indentationCounter) {
			var sb = new StringBuilder();
			sb.Append("DEFDAT ");
			// Module names are written in upper case whatever their case in the source.
			sb.Append(Module.Name.ToUpper(CultureInfo.InvariantCulture));
			if (Public) {
				sb.Append(" PUBLIC");
			}
			sb.AppendLine();

			foreach (var declaration in Items) {
				sb.Append(indentationCounter.GetIndentation());
				sb.Append(declaration.ToKrl(version, indentationCounter));
				sb.Append(Environment.NewLine);
			}
			// Extra variables from the module go after the list's own declarations and before
			// ENDDAT, separated by an empty line.
			if (!string.IsNullOrEmpty(Module.AdditionalVariables)) {
				sb.AppendLine();
				sb.AppendLine(Module.AdditionalVariables);
			}
			sb.Append("ENDDAT");
			return sb.ToString();
		}

		/// <summary>
		/// Changes the given array in place and returns the same reference.
		/// </summary>
		private static double[] RoundAxes(double[] axes, int round) {
			for (int i = 0; i < axes.Length; ++i) {
				axes[i] = Math.Round(axes[i], round);
			}
			return axes;
		}

		private void ArrayCheckIndexIsValid(string name, params int[] indices) {
			var declaration = this.GetDeclaration(name);
			if ((declaration == null) || !(declaration is DeclarationWithoutPreset)) {
				throw new InvalidOperationException("Declaration of array not found.");
			}
			var arrayDeclaration = declaration as DeclarationWithoutPreset;
			if (arrayDeclaration.Ids.Count != 1) {
				throw new InvalidOperationException("The found declaration had more than on id.");
			}
			if (arrayDeclaration.Id.Indices.Count != indices.GetLength(0)) {
				throw new InvalidOperationException("Number of indices does not fit dimensions of array.");
			}
			for (var i = 0; i < arrayDeclaration.Id.Indices.Count; i++) {
				// A 0 index skips the bound check. Indices are 1-based, so an index equal to the
				// size is allowed, while negative values pass unchecked.
				if ((indices[i] != 0) && (arrayDeclaration.Id.Indices[i] < indices[i])) {
					throw new InvalidOperationException("StartIo " + i + " is greater than array size.");
				}
			}
		}

		private DeclArrayPreset CreateArrayPreset(Interfaces.IConstant preset, string name, int[] indices) {
			// Creates the preset declaration. Could throw following exceptions:
			// - Declaration of array not found
			// - The found declaration had more than on id.
			// - Number of indices does not fit dimensions of array.
			// - StartIo # is greater than array size.
			ArrayCheckIndexIsValid(name, indices);
			// The cast cannot fail, because ArrayCheckIndexIsValid has just confirmed the type.
			var unpresetedDeclaration = (DeclarationWithoutPreset)GetDeclaration(name);

			var newDeclaration = new DeclArrayPreset {
					IdReference = new IdReference { Name = unpresetedDeclaration.Id.Name },
					Constant = preset
			};

			foreach (var index in indices) {
				// A 0 becomes an empty index slot (null), which is how ArrayGetPreset and
				// CompareByIndices recognise the "any" case.
				if (index == 0) {
					newDeclaration.IdReference.Indices.Add(null);
				} else {
					var newArithmeticExpression = new ExpressionArithmetic();
					newArithmeticExpression.SetConstant(index);
					newDeclaration.IdReference.Indices.Add(newArithmeticExpression);
				}
			}

			return newDeclaration;
		}

		private int FindItemsIndexForSortedInsertion(string name, Declaration preset) {
			var sortedArrayDeclarations = this.ArrayGetDeclarations(name).ToList();
			sortedArrayDeclarations.Add(preset);
			sortedArrayDeclarations.Sort(CompareByIndices);

			// If the new preset sorts first, this points at the descriptor, so the insertion goes
			// directly after it.
			var indexOfPresetsPredecessor = sortedArrayDeclarations.IndexOf(preset) - 1;
			Declaration lastDeclaration;
			if (indexOfPresetsPredecessor < 0)
				lastDeclaration = sortedArrayDeclarations[0];
			else
				lastDeclaration = sortedArrayDeclarations[indexOfPresetsPredecessor];

			var lastDeclarationsItemIndex = Items.IndexOf(lastDeclaration);
			return lastDeclarationsItemIndex + 1;
		}

		/// <summary>
		/// The descriptor sorts before every preset. Fewer dimensions come first, an empty index
		/// comes before a set one, and otherwise the constant values are compared.
		/// </summary>
		private int CompareByIndices(Declaration x, Declaration y) {
			DeclArrayPreset xAsPreset = x as DeclArrayPreset;
			DeclArrayPreset yAsPreset = y as DeclArrayPreset;
			if (xAsPreset != null && yAsPreset == null) {
				return 1;
			}
			if (xAsPreset == null && yAsPreset != null) {
				return -1;
			}
			if (xAsPreset == null && yAsPreset == null) {
				return 0;
			}
			int dimenDiff = xAsPreset.IdReference.Indices.Count - yAsPreset.IdReference.Indices.Count;
			if (dimenDiff != 0) {
				return dimenDiff;
			}
			// Both have same amount of indices
			for (int i = 0; i < xAsPreset.IdReference.Indices.Count; i++) {
				var xIdxExpr = xAsPreset.IdReference.Indices[i];
				var yIdxExpr = yAsPreset.IdReference.Indices[i];
				if (xIdxExpr == null && yIdxExpr != null) {
					return -1;
				}
				if (xIdxExpr != null && yIdxExpr == null) {
					return 1;
				}
				// Once both indices at a position are empty, they are reported equal, even if
				// later positions differ.
				if (xIdxExpr == null && yIdxExpr == null) {
					return 0;
				}
				if (!xIdxExpr.IsConstantInt()) {
					return -1;
				}
				if (!yIdxExpr.IsConstantInt()) {
					return 1;
				}
				var xIdxVal = xIdxExpr.GetConstantInt();
				var yIdxVal = yIdxExpr.GetConstantInt();
				if (xIdxVal != yIdxVal) {
					// For example, x=2 and y=5 give -3. Subtracting can overflow for extreme
					// values.
					return xIdxVal - yIdxVal;
				}
			}
			return 0;
		}
	}
}
