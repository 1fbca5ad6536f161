/*
 * Supplies properties for managed programs and managed directories in the program tree. A program
 * gets one editable property, IsIgnoredOnControllerSync, which is read-only when the program
 * itself is read-only. A directory is accepted but gets an empty box.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Properties;
using IPropertyResolver = LanviTix.Properties.IPropertyResolver;

namespace LanviTix.Programming.PropertyEditor.Resolvers {

	[Export(typeof(IPropertyResolver))]
	public class ManagedProgramPropertyResolver : IPropertyResolver {

		public int Priority => 0;

		public bool CanHandle(object selectedObject) {
			return selectedObject is IManagedProgram || selectedObject is IManagedDirectory;
		}

		public IPropertyBox GetProperties(object selectedObject) {
			if (selectedObject is IManagedProgram selectedManagedObject) {
				return new PropertyBox(() => GetPropertiesFor(selectedManagedObject));
			}

			// Only a directory reaches here. An empty box, rather than rejecting the object in
			// CanHandle, still gives it a resolved, blank property view.
			return new PropertyBox(() => new IPropertyDescriptor[0]);
		}

		private static IEnumerable<IPropertyDescriptor> GetPropertiesFor(IManagedProgram selectedObject) {
			// The getter and setter lambdas read and write the live program object. The read-only
			// flag, however, is captured when the descriptor is built, not on each edit.
			yield return
				PropertySetup.For(nameof(selectedObject.IsIgnoredOnControllerSync), () => selectedObject.IsIgnoredOnControllerSync, v => selectedObject.IsIgnoredOnControllerSync = v)
					.WithDisplayName(Resources.IsIgnoredOnControllerSync)
					.WithDescription(Resources.IsIgnoredOnControllerSync)
					.SetIsReadOnly(selectedObject.IsReadOnly);
		}
	}
}
