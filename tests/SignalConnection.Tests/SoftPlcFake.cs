/*
 * Provides an in-memory soft-PLC application for the tests, registered through its attribute as
 * the framework service of type Application. One PlcProject object answers as project, hardware,
 * configuration list and configuration, so navigation from the project leads back to itself. It
 * holds two resources, each owning one variable list whose logical name is built from the
 * resource's. The advise methods keep the last variable and project observers in public fields, so
 * a test can call their event methods directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Syritia.Components;
using Syritia.Components.Design;
using SYRITIALib;

namespace SignalConnection.Tests
{
    /// <summary>
    /// A soft-PLC application for the tests, offered to the framework as the service SYRITIALib.Application:
    /// project "Plant", configuration "Cfg", resources "Res" and "Locked" (read only), each with its
    /// global variables "Global". It keeps the observers the adapter advises and raises their events.
    /// </summary>
    [SyritiaComponentService(typeof(Application))]
    public class SoftPlcFake : SyritiaComponent, Application
    {
        public readonly PlcProject Project = new PlcProject();

        /// <summary>
        /// Each AdviseVariableObserver call replaces this field, and the unadvise methods leave it
        /// set.
        /// </summary>
        public ISyritiaVariableObserver VariableObserver;

        public ISyritiaProjectObserver ProjectObserver;

        public Project ActiveProject => this.Project;

        public bool IsProjectOpen() => true;

        public bool OpenProject(string projectName, SyritiaConfirmRule confirmRule) => false;

        public void Quit(SyritiaConfirmRule confirmRule)
        {
        }

        /// <summary>
        /// Each advise method returns its own fixed cookie (1, 2 or 3) and ignores the filter
        /// arguments; the structure observer is not kept.
        /// </summary>
        public int AdviseProjectObserver(ISyritiaProjectObserver observer)
        {
            this.ProjectObserver = observer;
            return 1;
        }

        public int AdviseProjectStructureObserver(ISyritiaProjectStructureObserver observer, ref object[] objectTypes) => 2;

        public int AdviseVariableObserver(ISyritiaVariableObserver observer, int changeBits, ref object[] objectTypes)
        {
            this.VariableObserver = observer;
            return 3;
        }

        public void UnadviseProjectObserver(int cookie)
        {
        }

        public void UnadviseProjectStructureObserver(int cookie)
        {
        }

        public void UnadviseVariableObserver(int cookie)
        {
        }

        /// <summary>
        /// Hardware and Configurations return this object, and enumerating it yields itself as the
        /// one configuration, named Cfg.
        /// </summary>
        public class PlcProject : Project, Hardware, Configurations, Configuration, ResourceCollection
        {
            public readonly PlcResource Res;
            public readonly PlcResource Locked;

            public PlcProject()
            {
                this.Res = new PlcResource("Res", false);
                this.Locked = new PlcResource("Locked", true);
            }

            public string Name => "Plant";
            public Hardware Hardware => this;
            DataTypes Project.DataTypes => null;
            string Project.FullName => "Plant.mwt";
            void Project.Save() { }
            bool Project.Compile(bool rebuild) => true;
            Pous Project.Pous => null;
            Libraries Project.Libraries => null;
            string Hardware.Name => "Hardware";
            string Hardware.LogicalName => "Hardware";
            Variables Hardware.Variables => null;
            public Configurations Configurations => this;
            int Configurations.Count => 1;
            IEnumerator IEnumerable.GetEnumerator() => new object[] { this }.GetEnumerator();
            string Configuration.Name => "Cfg";
            public string LogicalName => "Cfg";
            public bool ReadOnly => false;
            public Variables Variables => null;
            /// <summary>
            /// A new list is built on every read, with Res before Locked.
            /// </summary>
            public ResourceCollection Resources => new ResourceList(this.Res, this.Locked);

            public bool Close(SyritiaConfirmRule confirmRule) => true;

            /// <summary>
            /// Lookup is by exact, case-sensitive logical name. Each resource is checked first as
            /// itself and then through its Global list, Res before Locked, with Cfg checked last;
            /// anything else throws a COMException. For example, Cfg/Locked/Global returns
            /// Locked.Global and sets the object type to the variables kind.
            /// </summary>
            public object GetObjectByLogicalName(string logicalName, ref SyritiaObjectType objectType)
            {
                foreach (PlcResource resource in new[] { this.Res, this.Locked })
                {
                    if (logicalName == resource.LogicalName)
                    {
                        objectType = SyritiaObjectType.SYRITIA_OBJ_TYPE_RES;
                        return resource;
                    }

                    if (logicalName == resource.Global.LogicalName)
                    {
                        objectType = SyritiaObjectType.syritiaOtVariables;
                        return resource.Global;
                    }
                }

                if (logicalName == "Cfg")
                {
                    objectType = SyritiaObjectType.SYRITIA_OBJ_TYPE_CFG;
                    return this;
                }

                throw new COMException("Not found", -2147205120);
            }

            int ResourceCollection.Count => 2;
        }

        /// <summary>
        /// A fixed array sits behind the collection interface; Count is its length and enumeration
        /// follows the constructor's order.
        /// </summary>
        private class ResourceList : ResourceCollection
        {
            private readonly object[] items;

            public ResourceList(params object[] items)
            {
                this.items = items;
            }

            public int Count => this.items.Length;

            public IEnumerator GetEnumerator() => this.items.GetEnumerator();
        }

        public class PlcResource : Resource, Tasks
        {
            public readonly PlcVariables Global;

            /// <summary>
            /// The logical name is Cfg/ plus the resource name, and the variable list adds /Global,
            /// giving for example Cfg/Res and Cfg/Res/Global.
            /// </summary>
            public PlcResource(string name, bool readOnly)
            {
                this.Name = name;
                this.ReadOnly = readOnly;
                this.Global = new PlcVariables("Cfg/" + name + "/Global", this);
            }

            public string Name { get; }
            public string LogicalName => "Cfg/" + this.Name;
            public bool ReadOnly { get; }
            public Variables Variables => this.Global;
            public Tasks Tasks => this;
            /// <summary>
            /// Tasks is the resource itself and holds no tasks.
            /// </summary>
            int Tasks.Count => 0;
            Resource Tasks.Parent => this;
            IoGroups Resource.IoGroups => null;
            IEnumerator IEnumerable.GetEnumerator() => new object[0].GetEnumerator();
        }

        public class PlcVariables : Variables
        {
            /// <summary>
            /// The list is public so tests can seed or inspect variables directly, and the order
            /// here gives each variable's Id.
            /// </summary>
            public readonly List<PlcVariable> Items = new List<PlcVariable>();

            public PlcVariables(string logicalName, object parent)
            {
                this.LogicalName = logicalName;
                this.Parent = parent;
            }

            public string LogicalName { get; }
            public int Count => this.Items.Count;
            public object Parent { get; }
            VariableGroups Variables.Groups => null;

            /// <summary>
            /// The index must be a string. Names match without regard to case, so x finds X, and a
            /// missing name throws a COMException.
            /// </summary>
            public Variable Item(object index)
            {
                return this.Items.FirstOrDefault(v => string.Equals(v.Name, (string)index, StringComparison.OrdinalIgnoreCase))
                    ?? throw new COMException("No such variable", -2147205110);
            }

            /// <summary>
            /// There is no duplicate check: a second variable with the same name is added, and Item
            /// then returns the first.
            /// </summary>
            public Variable Add(string name, string dataType)
            {
                var variable = new PlcVariable(this) { Name = name, DataType = dataType, Comment = string.Empty };
                this.Items.Add(variable);
                return variable;
            }

            /// <summary>
            /// Only the description is kept, as the comment; block type, initial value, address and
            /// retain are ignored.
            /// </summary>
            public Variable Create(string name, string dataType, SyritiaVariableBlockType blockType, string description, string initialValue, string address, bool retain)
            {
                var variable = (PlcVariable)this.Add(name, dataType);
                variable.Comment = description;
                return variable;
            }

            public IEnumerator GetEnumerator() => this.Items.GetEnumerator();
        }

        public class PlcVariable : Variable
        {
            private readonly PlcVariables parent;

            public PlcVariable(PlcVariables parent)
            {
                this.parent = parent;
            }

            public string Name { get; set; }
            public string Comment { get; set; }
            public string DataType { get; set; }
            public bool Disabled { get; set; }
            public Variables Parent => this.parent;
            /// <summary>
            /// The Id is the one-based position in the parent's list, worked out on each read. The
            /// second of three variables has Id 2, and 1 once the first is deleted.
            /// </summary>
            int Variable.Id => this.parent.Items.IndexOf(this) + 1;
            public string IecAddress { get; set; }
            public bool PDD { get; set; }
            VariableGroup Variable.Group => null;

            /// <summary>
            /// Removes the variable from its parent list, which renumbers the Ids of the variables
            /// after it.
            /// </summary>
            public void Delete()
            {
                this.parent.Items.Remove(this);
            }
        }
    }
}
