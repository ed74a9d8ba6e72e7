/*
 * Common shape of plan comments: basis type and year, description and remark.
 */
using System;

namespace Telrovik.DataModels.Controlling
{
    public interface IPlankommentar
    {
        BasisType BasisType { get; set; }
        Int16 BasisYear { get; set; }

        String Beschreibung { get; set; }

        String Bemerkung { get; set; }
    }
}
