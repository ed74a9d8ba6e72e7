/*
 * Builds the groups of control items shown in a preview pane for one or more selected records. The
 * first group, headed "^", gathers an optional preview item, the header controls from the
 * ControlItemsGenerator and a sub-header that names the selected types. Each group returned by
 * GetControls becomes its own GroupItem after that. The generator then marks the first input
 * control of the groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;

namespace Telrovik.Client.Presentation.List.Preview
{
    internal static class PreviewControlsGenerator
    {
        public static IList<GroupItem> GeneratePreviewControlItems(MinimalDto dto, Boolean editable = false)
        {
            // A fresh generator is used, and the dto serves both as the common source object and
            // as the only selected record.
            return GeneratePreviewControlItems(new ControlItemsGenerator(), dto, new[] { dto }, editable);
        }

        public static IList<GroupItem> GeneratePreviewControlItems(ControlItemsGenerator controlItemsGenerator, Object commonSourceObject, IEnumerable<MinimalDto> selectedDtos, Boolean editable = false)
        {
            // A null or empty selection returns an empty list, without even the "^" group.
            if (selectedDtos == null || !selectedDtos.Any())
                return new List<GroupItem>();

            var selectedDto = selectedDtos.FirstOrDefault();
            var controlItems = new List<GroupItem>();

            var grpItem = new GroupItem { Header = "^" };
            controlItems.Add(grpItem);

            var headerControlItems = controlItemsGenerator.GetHeaderControls(commonSourceObject, editable, !editable);
            if (headerControlItems != null && headerControlItems.Any())
            {
                // The preview item goes in only for exactly one selected record that has a
                // preview, and only when header controls exist. It sits before the header
                // controls.
                if (selectedDtos.Count() == 1 && PreviewControlItem.HasPreview(selectedDto))
                    grpItem.Items.Add(new PreviewControlItem(selectedDto));

                foreach (var item in headerControlItems)
                {
                    // Properties whose DataType attribute has the custom type "Icon" are replaced
                    // by an IconItem built from the same source object and property name.
                    if (item.PropertyInfo.GetAttribute<DataTypeAttribute>()?.CustomDataType == "Icon")
                        grpItem.Items.Add(new IconItem(item.SourceObject, item.PropertyInfo.Name));
                    else
                        grpItem.Items.Add(item);
                }
            }

            // A sub-header supplied by the header controls gets its prefix overwritten. Otherwise
            // a new one is appended at the end of the first group.
            var subHeader = grpItem.Items.OfType<PreviewSubHeaderItem>().FirstOrDefault();
            if (subHeader != null)
                subHeader.Prefix = GetSelectedItemsTypeText(selectedDtos);
            else
            {
                subHeader = new PreviewSubHeaderItem(GetSelectedItemsTypeText(selectedDtos));
                grpItem.Items.Add(subHeader);
            }

            foreach (var group in controlItemsGenerator.GetControls(commonSourceObject, editable, false, !editable, !editable))
            {
                var grpCntrlItem = new GroupItem { Items = group.ToList() };

                controlItems.Add(grpCntrlItem);
            }

            // This runs only after every group has been added, so it sees the complete list.
            controlItemsGenerator.SetFirstInputControlItemOfGroups(controlItems);

            return controlItems;
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static String GetSelectedItemsTypeText(IEnumerable<Object> selectedItems)
        {
            // Records are grouped by the EntityDisplayAttribute of their runtime type, in order of
            // first appearance. For example, two records of type A followed by one of type B give
            // "2 " plus A's PluralName, then ", ", then B's Name.
            var grouped = selectedItems.GroupBy(i => i.GetType().GetAttribute<EntityDisplayAttribute>());
            var texts = new List<String>();
            foreach (var g in grouped)
            {
                var count = g.Count();
                texts.Add(count == 1 ? g.Key.Name : $"{count} {g.Key.PluralName}");
            }
            return String.Join(", ", texts);
        }
    }
}
