/*
 * Gives the base BuchungRevealer a filter that matches a BuchungDto only when it is a
 * PlanbuchungDto carrying the requested id.
 */
using System;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using System.Linq.Expressions;

namespace Telrovik.Client.Presentation.ObjectActions
{
    class PlanbuchungRevealer : BuchungRevealer<PlanbuchungDto>
    {
        protected override Expression<Func<BuchungDto, bool>> GetSearchExpression(int buchungId)
        {
            return b => b is PlanbuchungDto && b.Id == buchungId;
        }
    }
}
