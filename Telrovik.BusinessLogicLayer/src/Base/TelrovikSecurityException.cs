/*
 * Security failure that carries the entities it concerns alongside the message.
 */
using System;
using System.Collections.Generic;
using Telrovik.DataModels.Base;

namespace Telrovik.BusinessLogicLayer.Base
{
    [Serializable]
    public class TelrovikSecurityException: Exception
    {
        public TelrovikSecurityException(string message, IEnumerable<Minimal> entities): base(message)
        {
            Entities = entities;
        }

        /// <summary>
        /// Casting the array picks the sequence constructor rather than this one.
        /// </summary>
        public TelrovikSecurityException(string message, params Minimal[] entities): this(message, (IEnumerable<Minimal>)entities)
        {
        }

        public IEnumerable<Minimal> Entities { get; set; }
    }
}
