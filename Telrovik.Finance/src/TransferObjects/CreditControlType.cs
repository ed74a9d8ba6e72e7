namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="")]
    public partial class CreditControlType {
        
        [System.Xml.Serialization.XmlElementAttribute("dunninggroupID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DunninggroupID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("reminderbyphone", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BooleanType Reminderbyphone {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReminderbyphoneSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("reminderbyletter", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BooleanType Reminderbyletter {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReminderbyletterSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("reminderbyfax", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BooleanType Reminderbyfax {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReminderbyfaxSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("reminderbyemail", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BooleanType Reminderbyemail {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReminderbyemailSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deliverystop", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BooleanType Deliverystop {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeliverystopSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deliverystopnote", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deliverystopnote {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("creditinsurancecode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Creditinsurancecode {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("insurancecontractnumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Insurancecontractnumber {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("insuranceretention", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Insuranceretention {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("limitfromdate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Limitfromdate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LimitfromdateSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("limituntildate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Limituntildate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LimituntildateSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("limittype", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CreditLimitType Limittype {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LimittypeSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("limitamount", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Limitamount {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("limitmaxdayoverdue", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Limitmaxdayoverdue {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("limitnote", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Limitnote {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("limitrefusalreasonID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LimitrefusalreasonID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("limitstatus", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LimitStatusType Limitstatus {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LimitstatusSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("insurancecustomernumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Insurancecustomernumber {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deliveryrefusalreasonID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DeliveryrefusalreasonID {
            get;
            set;
        }
    }
}
