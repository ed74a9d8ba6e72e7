namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="")]
    public partial class DescriptionsType {

        [System.Xml.Serialization.XmlIgnore]
        private System.Collections.ObjectModel.Collection<DescriptionType> description;

        [System.Xml.Serialization.XmlElementAttribute("description", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<DescriptionType> Description {
            get {
                return this.description;
            }
            private set {
                this.description = value;
            }
        }

        public DescriptionsType() {
            this.description = new System.Collections.ObjectModel.Collection<DescriptionType>();
        }
    }
}
