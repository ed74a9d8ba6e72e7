namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="", TypeName="CostCentreType")]
    public class CostCentreType {
        
        private string companyidField;
        
        private string codeField;
        
        private string shortnameField;
        
        private string validfromField;
        
        private string validuntilField;
        
        private DescriptionType descriptionsField;
        
        private string managerField;
        
        private bool standardHierarchyField;
        
        private bool standardHierarchyFieldSpecified;
        
        private CostCentreTypeCreatemode createmodeField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Collection<HierarchyType> hierarchiesField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Collection<object> analysisCodesField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Collection<object> analysisCodePresetsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("companyid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Companyid {
            get {
                return this.companyidField;
            }
            set {
                this.companyidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("code", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("shortname", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Shortname {
            get {
                return this.shortnameField;
            }
            set {
                this.shortnameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("validfrom", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Validfrom {
            get {
                return this.validfromField;
            }
            set {
                this.validfromField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("validuntil", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Validuntil {
            get {
                return this.validuntilField;
            }
            set {
                this.validuntilField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("descriptions", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DescriptionType Descriptions {
            get {
                return this.descriptionsField;
            }
            set {
                this.descriptionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("manager", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Manager {
            get {
                return this.managerField;
            }
            set {
                this.managerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("standardHierarchy", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool StandardHierarchy {
            get {
                return this.standardHierarchyField;
            }
            set {
                this.standardHierarchyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StandardHierarchySpecified {
            get {
                return this.standardHierarchyFieldSpecified;
            }
            set {
                this.standardHierarchyFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute("hierarchies", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("hierarchy", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Collection<HierarchyType> Hierarchies {
            get {
                return this.hierarchiesField;
            }
            private set {
                this.hierarchiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HierarchiesSpecified {
            get {
                return 0 != this.Hierarchies.Count;
            }
        }

        public CostCentreType() {
            this.hierarchiesField = new Collection<HierarchyType>();
            this.analysisCodesField = new Collection<object>();
            this.analysisCodePresetsField = new Collection<object>();
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute("analysisCodes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Collection<object> AnalysisCodes {
            get {
                return this.analysisCodesField;
            }
            private set {
                this.analysisCodesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AnalysisCodesSpecified {
            get {
                return 0 != this.AnalysisCodes.Count;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute("analysisCodePresets", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Collection<object> AnalysisCodePresets {
            get {
                return this.analysisCodePresetsField;
            }
            private set {
                this.analysisCodePresetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AnalysisCodePresetsSpecified {
            get {
                return 0 != this.AnalysisCodePresets.Count;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("createmode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CostCentreTypeCreatemode Createmode {
            get {
                return this.createmodeField;
            }
            set {
                this.createmodeField = value;
            }
        }
    }
}
