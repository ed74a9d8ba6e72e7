namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="")]
    public partial class CostUnitType {
        
        [System.Xml.Serialization.XmlElementAttribute("companyid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Companyid {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("code", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Code {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("shortname", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Shortname {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("validfrom", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Validfrom {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("validuntil", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Validuntil {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("status", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CostUnitTypeStatus Status {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnore]
        private System.Collections.ObjectModel.Collection<DescriptionType> descriptions;

        [System.Xml.Serialization.XmlArrayAttribute("descriptions", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("description", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<DescriptionType> Descriptions {
            get {
                return this.descriptions;
            }
            private set {
                this.descriptions = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DescriptionsSpecified {
            get {
                return (this.Descriptions.Count != 0);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        private System.Collections.ObjectModel.Collection<HierarchyType> hierarchies;

        public CostUnitType() {
            this.descriptions = new System.Collections.ObjectModel.Collection<DescriptionType>();
            this.hierarchies = new System.Collections.ObjectModel.Collection<HierarchyType>();
            this.analysisCodes = new System.Collections.ObjectModel.Collection<object>();
            this.analysisCodePresets = new System.Collections.ObjectModel.Collection<object>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("quantityID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QuantityID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("customerID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CustomerID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("advisorOpening", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AdvisorOpening {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("advisorLastChange", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AdvisorLastChange {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("lastChangeDate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime LastChangeDate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastChangeDateSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("note", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Note {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("standardHierarchy", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool StandardHierarchy {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StandardHierarchySpecified {
            get;
            set;
        }

        [System.Xml.Serialization.XmlArrayAttribute("hierarchies", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("hierarchy", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<HierarchyType> Hierarchies {
            get {
                return this.hierarchies;
            }
            private set {
                this.hierarchies = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HierarchiesSpecified {
            get {
                return (this.Hierarchies.Count != 0);
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("orderNumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OrderNumber {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("orderTypeID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OrderTypeID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("work", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Work {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("partNumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PartNumber {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("workOrderHierarchy", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WorkOrderHierarchy {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnore]
        private System.Collections.ObjectModel.Collection<object> analysisCodes;

        [System.Xml.Serialization.XmlArrayAttribute("analysisCodes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<object> AnalysisCodes {
            get {
                return this.analysisCodes;
            }
            private set {
                this.analysisCodes = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AnalysisCodesSpecified {
            get {
                return (this.AnalysisCodes.Count != 0);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        private System.Collections.ObjectModel.Collection<object> analysisCodePresets;

        [System.Xml.Serialization.XmlArrayAttribute("analysisCodePresets", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<object> AnalysisCodePresets {
            get {
                return this.analysisCodePresets;
            }
            private set {
                this.analysisCodePresets = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AnalysisCodePresetsSpecified {
            get {
                return (this.AnalysisCodePresets.Count != 0);
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("closingType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CostUnitTypeClosingType ClosingType {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClosingTypeSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("startDate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime StartDate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartDateSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("closingDate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime ClosingDate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClosingDateSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("endDate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime EndDate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EndDateSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("warehouseDeliveryDate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime WarehouseDeliveryDate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WarehouseDeliveryDateSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("closingCostCentreID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ClosingCostCentreID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("closingCostUnitID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ClosingCostUnitID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("creditCostTypeID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CreditCostTypeID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("creditSubCostTypeID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CreditSubCostTypeID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("debitCostTypeID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DebitCostTypeID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("debitSubCostTypeID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DebitSubCostTypeID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("capitalizationCostCentreID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CapitalizationCostCentreID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("createmode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CreateModeType Createmode {
            get;
            set;
        }
    }
}
