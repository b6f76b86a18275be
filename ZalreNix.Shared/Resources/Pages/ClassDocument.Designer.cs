namespace ZalreNix.Shared.Resources.Pages {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder-Klasse
    // über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der Option /str noch einmal aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ClassDocument {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ClassDocument() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZalreNix.Shared.Resources.Pages.ClassDocument", typeof(ClassDocument).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte gültigen Link eintragen, z. B.. https://www.example.com sucht.
        /// </summary>
        public static string Link_Errormessage {
            get {
                return ResourceManager.GetString("Link_Errormessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte geben Sie für diese Datei den Dokumententypen an, z. B.. Sie muss einem der Kategorienentsprechen... sucht.
        /// </summary>
        public static string Type_Errormessage {
            get {
                return ResourceManager.GetString("Type_Errormessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bewerbung ähnelt.
        /// </summary>
        public static string TypeDe_applicationforms {
            get {
                return ResourceManager.GetString("TypeDe_applicationforms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BVG ähnelt.
        /// </summary>
        public static string TypeDe_bvg {
            get {
                return ResourceManager.GetString("TypeDe_bvg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Arbeitsvertrag ähnelt.
        /// </summary>
        public static string TypeDe_contract {
            get {
                return ResourceManager.GetString("TypeDe_contract", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allgemein ähnelt.
        /// </summary>
        public static string TypeDe_general {
            get {
                return ResourceManager.GetString("TypeDe_general", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sonstiges ähnelt.
        /// </summary>
        public static string TypeDe_other {
            get {
                return ResourceManager.GetString("TypeDe_other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gehaltsabrechnung ähnelt.
        /// </summary>
        public static string TypeDe_payslip {
            get {
                return ResourceManager.GetString("TypeDe_payslip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Referenzen ähnelt.
        /// </summary>
        public static string TypeDe_review {
            get {
                return ResourceManager.GetString("TypeDe_review", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stundenaufstellung ähnelt.
        /// </summary>
        public static string TypeDe_timereport {
            get {
                return ResourceManager.GetString("TypeDe_timereport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lohnausweis ähnelt.
        /// </summary>
        public static string TypeDe_wagestatement {
            get {
                return ResourceManager.GetString("TypeDe_wagestatement", resourceCulture);
            }
        }
    }
}
