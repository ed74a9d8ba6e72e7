/*
 * Turns history records into items holding the modifying person as a list DTO, the modification
 * time, and a map from property name to deserialized value. The first projection maps the person
 * and keeps only the names and serialized strings. After AsEnumerable, deserialization and
 * dictionary building run in memory. The result is lazy and is evaluated again on each
 * enumeration.
 */
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Historization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    internal class HistoryItem
    {
        public PersonListDto Person { get; set; }
        public DateTime ModifiedAt { get; set; }
        public IDictionary<string, object> Values { get; set; }

        /// <summary>
        /// Fetches the mapper from the factory on every access.
        /// </summary>
        private static AutoMapper.IMapper Mapper => MapperFactory.Instance.GetMapper();

        public static IEnumerable<HistoryItem> GetItems(IEnumerable<HistoryRecord> records)
        {
            return records
                .Select(e => new
                {
                    Person = Mapper.Map<PersonListDto>(e.ModifiedBy),
                    e.ModifiedAt,
                    Values = e.Values.Select(v => new { v.PropertyName, v.ValueSerialized })
                })
                .AsEnumerable()
                .Select(e => new HistoryItem
                {
                    ModifiedAt = e.ModifiedAt,
                    Person = e.Person,
                    Values = e.Values.ToDictionary(v => v.PropertyName, v => HistoryRecordValue.Deserialize(v.ValueSerialized))
                });
        }
    }
}
