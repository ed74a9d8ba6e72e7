/*
 * Holds a fixed sequence of group items for a preview tab headed "Info", and is tied to the
 * InfoTab view through the CorrespondingView attribute.
 */
using System;
using System.Collections.Generic;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;

namespace Telrovik.Client.Presentation.List.Preview
{
    [CorrespondingView(typeof(InfoTab))]
    internal class InfoTabViewModel : PreviewTabViewModel
    {
        public InfoTabViewModel(IEnumerable<GroupItem> groupItems)
        {
            GroupItems = groupItems;
        }

        public IEnumerable<GroupItem> GroupItems { get; }

        public override String Header => "Info";
        
        /// <summary>
        /// Always zero, whatever GroupItems contains.
        /// </summary>
        public override Int32 ItemsCount => 0;
    }
}
