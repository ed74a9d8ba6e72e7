/*
 * Builds finance-overview rows on top of ControllingRowGenerator, passing
 * FinanzpositionListBaseDto as the parent type. The constructor keeps only the parent positions
 * flagged AnzeigenFinanzrechnung. When the base groups column values per parent and Kostenart,
 * each kept position gets an entry even if the base produced none, so it still appears with empty
 * values.
 */
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.FinanzRowGenerator;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    class FinanzRowGenerator : ControllingRowGenerator
    {
        private readonly FinanzpositionListBaseDto[] requiredPositions;

        public FinanzRowGenerator(IDictionary<int, BusinessObjects.Controlling.ControllingValueCollection> controllingValueCollections, IEnumerable<Guid> columnDefinitionIds, int[] nullSumColumnIds, Uri[] columnValueUris, bool isNullSaldoHidden) : base(controllingValueCollections, columnDefinitionIds, nullSumColumnIds, typeof(FinanzpositionListBaseDto), columnValueUris, isNullSaldoHidden, false)
        {
            // Cast throws if any parent is not a FinanzpositionListBaseDto.
            this.requiredPositions = this.parents.Cast<FinanzpositionListBaseDto>().Where(p => p.AnzeigenFinanzrechnung).ToArray();
        }

        protected override IDictionary<(int? parentId, int? kostenartId), RowColumnValue[]> GetColumnValuesPerKostenart()
        {
            var actualDictionary = base.GetColumnValuesPerKostenart();
            
            foreach (var requiredPosition in this.requiredPositions)
            {
                var key = ((int?)requiredPosition.Id, null as int?);

                // The check keeps values the base already computed and stops Add throwing on a
                // duplicate key; ToArray gives each added key its own array.
                if(!actualDictionary.ContainsKey(key))
                {
                    actualDictionary.Add(key, EmptyColumnValues.ToArray());
                }
            }

            return actualDictionary;

        }
    }
}
