using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Reporting;

namespace Telrovik.BusinessObjects.Common
{
    /// <summary>
    /// A list of DTOs sent to the client, with the reports that can be printed from it and whether
    /// the user may create new objects.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ListDto
    {
        [DataMember]
        public List<MinimalDto> List { get; set; }
        [DataMember]
        public List<ReportDto> Reports { get; set; }
        [DataMember]
        public bool CanCreate { get; set; }
        public ListDto() { }
        public ListDto(IEnumerable<MinimalDto> list) { List = list?.ToList(); }
    }

    [Serializable]
    [DataContract]
    public class ListDto<T> : ListDto where T : MinimalDto
    {
        public ListDto() { }
        public ListDto(IEnumerable<T> list) : base(list) { }
        [IgnoreDataMember]
        public IEnumerable<T> Objects { get => List?.OfType<T>(); set => List = value?.Cast<MinimalDto>().ToList(); }
    }
}
