namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="")]
    public partial class HierarchiesType {

        [System.Xml.Serialization.XmlIgnore]
        private System.Collections.ObjectModel.Collection<HierarchyType> hierarchy;

        [System.Xml.Serialization.XmlElementAttribute("hierarchy", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<HierarchyType> Hierarchy {
            get {
                return this.hierarchy;
            }
            private set {
                this.hierarchy = value;
            }
        }

        public HierarchiesType() {
            this.hierarchy = new System.Collections.ObjectModel.Collection<HierarchyType>();
        }
    }
}
