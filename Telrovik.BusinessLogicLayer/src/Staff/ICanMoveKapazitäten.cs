/*
 * Operations that duplicate, merge or reassign Kapazitäten between Teilzeitblock instances.
 */
using System.Collections.Generic;
using Telrovik.DataModels.Staff;

namespace Telrovik.BusinessLogicLayer.Staff
{
    internal interface ICanMoveKapazitäten
    {
        void DuplicateKapazitäten(Teilzeitblock source, Teilzeitblock target);
        void MergeKapazitäten(Teilzeitblock target, params Teilzeitblock[] mergedTeilzeitblöcke);
        /// <summary>
        /// One overload takes a person and the block ids to leave out, and the other takes a target
        /// and the block ids to take in.
        /// </summary>
        void ReassignKapazitäten(int personId, IEnumerable<int> excludedTeilzeitblockIds);
        void ReassignKapazitäten(Teilzeitblock target, params int[] includedTeilzeitblockIds);
    }
}
