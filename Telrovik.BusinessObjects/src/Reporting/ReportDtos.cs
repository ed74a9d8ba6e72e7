/*
 * Report definitions and their parameters, exchanged between service and client. ReportDto holds a
 * list of parameters. Each parameter kind (bool, integer, string, date) adds a typed Value and
 * DefaultValue beside the object-typed Object and DefaultValue of the base, plus a list of offered
 * values. Parameters implement INotifyPropertyChanged, and SetDefault resets a parameter to its
 * default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Reporting
{
    /// <summary>
    /// A report that can be created from a list or an editor, with its parameters.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ReportDto
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public List<ReportParameterDto> Parameters { get; set; }
        /// <summary>
        /// Falls back to Name only when Title is null; an empty Title is still returned.
        /// </summary>
        public override string ToString() => Title ?? Name;
    }

    [Serializable]
    [DataContract]
    public abstract class ReportParameterDto : INotifyPropertyChanged
    {
        /// <summary>
        /// The event's backing field is excluded from runtime serialization, so its handlers are
        /// not serialized with it; having no DataMember, it is not part of the data contract
        /// either.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Sets the parameter's value to its default value.
        /// </summary>
        public virtual void SetDefault()
        {
            // The base version copies the object-typed DefaultValue into Object and then raises
            // PropertyChanged for Object; the typed subclasses override it without calling it.
            Object = DefaultValue;
            OnPropertyChanged(nameof(Object));
        }

        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Caption { get; set; }
        [DataMember]
        public object Object { get; set; }
        [DataMember]
        public bool IsSetDynamically { get; set; }
        [DataMember]
        public bool IsOptional { get; set; }
        [DataMember]
        public List<ReportParameterValueDto> Values { get; set; }
        [DataMember]
        public object DefaultValue { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ReportBoolParameterDto : ReportParameterDto
    {
        [DataMember]
        public bool Value { get; set; }
        /// <summary>
        /// This DefaultValue hides the object-typed one of the base with the same name: the base
        /// SetDefault reads the base property, and the override below reads this typed one.
        /// </summary>
        [DataMember]
        public bool DefaultValue { get; set; }
        /// <summary>
        /// Assigns only the typed Value through an automatic setter, so Object stays unchanged and
        /// no PropertyChanged is raised; the integer and string kinds behave the same way.
        /// </summary>
        public override void SetDefault() => Value = DefaultValue;
    }

    [Serializable]
    [DataContract]
    public class ReportIntegerParameterDto : ReportParameterDto
    {
        [DataMember]
        public int Value { get; set; }
        [DataMember]
        public int DefaultValue { get; set; }
        public override void SetDefault() => Value = DefaultValue;
    }

    [Serializable]
    [DataContract]
    public class ReportStringParameterDto : ReportParameterDto
    {
        [DataMember]
        public string Value { get; set; }
        [DataMember]
        public string DefaultValue { get; set; }
        public override void SetDefault() => Value = DefaultValue;
    }

    [Serializable]
    [DataContract]
    public class ReportDateParameterDto : ReportParameterDto
    {
        /// <summary>
        /// The backing field is named value: inside the setter the bare name is the implicit
        /// parameter and this.value is the field, while in the getter value is the field.
        /// </summary>
        private DateTime value;
        [DataMember]
        public DateTime Value
        {
            get => value;
            set
            {
                // The event is raised only on a real change, so SetDefault sends no notice when
                // the value already equals the default. DateTime equality compares ticks only, so
                // values that differ only in Kind count as equal.
                if (this.value == value)
                    return;
                this.value = value;
                // CallerMemberName fills in "Value" as the property name.
                OnPropertyChanged();
            }
        }
        [DataMember]
        public DateTime DefaultValue { get; set; }
        public override void SetDefault() => Value = DefaultValue;
    }

    /// <summary>
    /// One offered value of a report parameter with its caption.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class ReportParameterValueDto
    {
        [DataMember]
        public string Description { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ReportParameterBoolValueDto : ReportParameterValueDto
    {
        [DataMember]
        public bool Value { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ReportParameterIntegerValueDto : ReportParameterValueDto
    {
        [DataMember]
        public int Value { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ReportParameterStringValueDto : ReportParameterValueDto
    {
        [DataMember]
        public string Value { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ReportParameterDateValueDto : ReportParameterValueDto
    {
        [DataMember]
        public DateTime Value { get; set; }
    }

    /// <summary>
    /// Formats a report can be exported to.
    /// </summary>
    [DataContract]
    public enum ReportExportFormatType
    {
        /// <summary>
        /// No explicit values, so PortableDocFormat is 0 and thus the default.
        /// </summary>
        [EnumMember]
        PortableDocFormat,
        [EnumMember]
        Excel,
        [EnumMember]
        WordForWindows,
        [EnumMember]
        RichText,
        /// <summary>
        /// The report with its data, shown in the client's report viewer.
        /// </summary>
        [EnumMember]
        CrystalReport,
    }
}
