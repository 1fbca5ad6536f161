namespace BelneVel.SymbolTable.Resources {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LocalResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalResources() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelneVel.SymbolTable.Resources.LocalResources", typeof(LocalResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen
        ///   Threads für alle Ressourcenzuordnungen, die diese stark typisierte
        ///   Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Descriptions ähnelt.
        /// </summary>
        public static string Descriptions {
            get {
                return ResourceManager.GetString("Descriptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 'The count of the symbols in the file ({0}) is different from the count of the actual symbols ({1}) in {2}.
        ///
        ///It is possible that some descriptions are assigned to the wrong symbol.' ähnelt.
        /// </summary>
        public static string HintCountDiffers {
            get {
                return ResourceManager.GetString("HintCountDiffers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 'The amount of input/output ports in the file ({0}) is different then the actual inputs/outputs ({1}) in {2}.
        ///
        ///maintains the count and the references of digital IOs in the robcad system configuration file (inboard.sy) and in the programming project file (controller.kpp).
        ///It is possible that this data is incorrect, which means that the count and the port references of the digital inputs/outputs are not in accordance (in correspondence) to the inboard.sy file.
        ///
        ///To correct these values, do the following:
        ///1) Load the inboard.sy file in RoboGuide.
        ///2) Select the controller for which the digital inputs/outputs must be updated.
        ///3) Right click that controller and select the &quot;Synchronize Controller&quot;  [klc-string sollte nicht lokalisiert werden] -Ähnelt.
        /// </summary>
        public static string HintIoCountDiffers {
            get {
                return ResourceManager.GetString("HintIoCountDiffers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die How to change the io-count: RoboGuide Setup, select the corresponding robot, (Right click) -&gt; Send Mapping to robot -ähnelt.
        /// </summary>
        public static string HowToChangeIoCount {
            get {
                return ResourceManager.GetString("HowToChangeIoCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} items in {1} have been changed.
        /// </summary>
        public static string Items {
            get {
                return ResourceManager.GetString("Items", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Languages ähnelt.
        /// </summary>
        public static string Languages {
            get {
                return ResourceManager.GetString("Languages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die n.a. ähnelt.
        /// </summary>
        public static string NotAvailable {
            get {
                return ResourceManager.GetString("NotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht ein lokalisiertes System.Drawing.Icon-Objekt.
        /// </summary>
        public static System.Drawing.Icon SymbolTableIco {
            get {
                object obj = ResourceManager.GetObject("SymbolTableIco", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Provides functions to view and edit all user text translations of a robot controller. ähnelt.
        /// </summary>
        public static string SymboTableDescription {
            get {
                return ResourceManager.GetString("SymboTableDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User Texts ähnelt.
        /// </summary>
        public static string UserTexts {
            get {
                return ResourceManager.GetString("UserTexts", resourceCulture);
            }
        }
    }
}
