using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Editor;
using Telrovik.BusinessObjects.Reporting;

namespace Telrovik.BusinessObjects.Common
{
    /// <summary>
    /// What an editor screen gets: the object itself with the actions and reports offered on it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EditorDto<T>
    {
        [DataMember]
        public T Dto { get; set; }
        [DataMember]
        public IEnumerable<EditorActionDto> Actions { get; set; }
        [DataMember]
        public List<ReportDto> Reports { get; set; }
    }
}
