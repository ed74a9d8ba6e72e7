/*
 * Supplies the types to register with the data context: every concrete loaded type derived from
 * EntityBase, plus the runtime types of the Minimal instances that MEF imports into Minimals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Telrovik.DataModels.Base;
using Telrovik.Utils;

namespace Telrovik.DataAccessLayer
{
    internal class ContextConfiguration
    {
        [ImportMany(typeof(DataModels.Base.Minimal))]
        public IEnumerable<Minimal> Minimals { get; set; }

        public IEnumerable<Type> EntityTypes
        {
            get
            {
                foreach (var type in AssemblyUtils.GetLoadedTypesDerived<EntityBase>().Where(e => !e.IsAbstract))
                {
                    yield return type;
                }
            }
        }

        /// <summary>
        /// Minimals is filled only by MEF composition, so reading this before composing calls
        /// Select on null and throws.
        /// </summary>
        public IEnumerable<Type> MinimalTypes => Minimals.Select(e => e.GetType());
    }
}
