namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="")]
    public partial class DownPaymentObjectIDType {

        [System.Xml.Serialization.XmlIgnore]
        private System.Collections.ObjectModel.Collection<object> value;

        [System.Xml.Serialization.XmlElementAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<object> Value {
            get {
                return this.value;
            }
            private set {
                this.value = value;
            }
        }

        public DownPaymentObjectIDType() {
            this.value = new System.Collections.ObjectModel.Collection<object>();
        }
    }
}
