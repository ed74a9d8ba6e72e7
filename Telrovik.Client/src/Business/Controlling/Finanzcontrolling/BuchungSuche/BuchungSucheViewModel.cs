/*
 * A read-only list of bookings that the service returns for a search expression, shown under a
 * title and subtitle fixed at construction. Opening an item only shows its preview, and creating
 * or deleting items is refused.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Serialize.Linq.Extensions;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.BuchungSuche
{
    /// <summary>
    /// Lists all bookings (Ist, Plan and Forecast) matching a search expression, e.g. the bookings
    /// of one document; the bookings are shown, not edited.
    /// </summary>
    internal class BuchungSucheViewModel : ListViewModel<BuchungDto>
    {
        private readonly Expression<Func<BuchungDto, bool>> searchExpression;
        private readonly string subtitle;
        private readonly string title;

        public BuchungSucheViewModel(Expression<Func<BuchungDto, bool>> searchExpression, string subtitle, string title)
        {
            this.searchExpression = searchExpression;
            this.subtitle = subtitle;
            this.title = title;
        }

        public override string Title => title;

        public override string Subtitle => subtitle;

        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            // Serialize.Linq turns the expression tree into a node tree that can be serialized and
            // sent to the service, which a compiled lambda could not be.
            return await Service.Instance.Client.SearchBuchungenAsync(searchExpression.ToExpressionNode(), int.MaxValue, false, cancellationToken);
        }

        protected override void OpenEditor()
        {
            // Instead of opening an editor, this shows the preview pane.
            IsPreviewVisible = true;
        }

        /// <summary>
        /// This list has no create or delete path: both overrides throw NotSupportedException if
        /// reached, and CanDelete keeps the delete command disabled.
        /// </summary>
        protected override void OpenCreateEditor()
        {
            throw new NotSupportedException();
        }

        protected override void DeleteItem(int id)
        {
            throw new NotSupportedException();
        }

        protected override bool CanDelete(object parameter) => false;
    }
}
