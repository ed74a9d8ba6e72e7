/*
 * Editor view model for a reallocation that loads, saves and deletes through the service client.
 * Get, SaveInternal and Delete are the hooks that EditorViewModel works through. An existing
 * reallocation is opened by its id. A new one is opened with id 0 together with the allocation
 * type chosen in the list.
 */
using System;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.Controlling.IBL
{
    /// <summary>
    /// Editor of a reallocation; a new one is created for the allocation type chosen in the list.
    /// </summary>
    internal class UmverteilungEditorViewModel : EditorViewModel<UmverteilungDto, UmverteilungEditorDto>
    {
        /// <summary>
        /// Stays null when an existing reallocation is opened by id. GetUmverteilung then receives
        /// null for it.
        /// </summary>
        private readonly VerteilungsartListDto verteilungsart;

        public UmverteilungEditorViewModel(int id) : base(id)
        {
        }

        public UmverteilungEditorViewModel(VerteilungsartListDto verteilungsart) : base(0)
        {
            this.verteilungsart = verteilungsart;
        }

        /// <summary>
        /// Both constructors end up here. Only the id and the stored allocation type decide what
        /// the service returns.
        /// </summary>
        protected override Func<int, UmverteilungEditorDto> Get => id => Service.Instance.Client.GetUmverteilung(id, verteilungsart);

        protected override int SaveInternal()
        {
            return Service.Instance.Client.SaveUmverteilung(SourceObject);
        }

        protected override void Delete()
        {
            Service.Instance.Client.DeleteUmverteilung(SourceObject.Id);
        }
    }
}
