/*
 * Lets the user pick a parent sum object from a tree built out of a flat list. The constructor
 * keeps only the sum DTOs and lets Item.Factory build the roots. Each Item builds its own children
 * the same way, so the tree follows ParentId links. The view pushes the tree selection into
 * SelectedItem, which sets SelectedParent, and the default action closes the dialog with a true
 * result so the caller can read that choice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Base
{
    [CorrespondingView(typeof(ParentSelectorWindow))]
    [HelpPage("Grundobjekte_Neuanlage")]
    internal class ParentSelector<TSumme, TBebuchbar> : DialogViewModel
        where TSumme : Dto,IBusinessBaseSummeDto,IComparable
        where TBebuchbar : Dto,IBusinessBaseBebuchbarDto
    {
        public ParentSelector(IEnumerable baseList)
        {
            // Entries of other types are dropped, and the array fixes the source that the lazy
            // children are later enumerated against.
            var list = baseList.OfType<IBusinessBaseSummeDto>().ToArray();

            Items = Item.Factory(null, list).ToArray();
        }

        public string SummeTypeDescriptor { get; } = typeof(TSumme).GetAttribute<EntityDisplayAttribute>().Name;
        public string BebuchbarTypeDescriptor { get; } = typeof(TBebuchbar).GetAttribute<EntityDisplayAttribute>().Name;
        
        private bool isConcreteType=true;
        public bool IsConcreteType
        {
            get => isConcreteType;
            set
            {
                if (isConcreteType == value)
                    return;
                isConcreteType = value;
                OnPropertyChanged();
            }
        }

        private IBusinessBaseSummeDto selectedParent;
        public IBusinessBaseSummeDto SelectedParent
        {
            get => selectedParent;
            private set
            {
                if (Equals(selectedParent, value))
                    return;
                selectedParent = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Write-only; anything that is not an Item, including null, clears the selection.
        /// </summary>
        public object SelectedItem
        {
            set
            {
                if (value is Item item)
                    SelectedParent = item.Object;
                else
                    SelectedParent = null;
            }
        }

        public IEnumerable<Item> Items { get; }

        protected override void DefaultAction(object parameter)
        {
            DialogResult = true; 
            CloseAction();
        }

        public sealed class Item
        {
            private Item(IBusinessBaseSummeDto obj, IEnumerable<IBusinessBaseSummeDto> source)
            {
                Object = obj;

                Children = Factory(obj, source);
            }

            public IBusinessBaseSummeDto Object { get; }
            public IEnumerable<Item> Children { get; }

            public static IEnumerable<Item> Factory(IBusinessBaseSummeDto parent,
                                                    IEnumerable<IBusinessBaseSummeDto> source)
            {
                // A null parent selects the entries whose ParentId is null, which are the roots.
                // Entries are sorted by their own comparison. Children stays lazy, so each
                // enumeration creates new Item objects, and an entry whose parent is not in the
                // list never appears.
                return source.Where(o => o.ParentId == parent?.Id)
                             .OrderBy(o => o)
                             .Select(o => new Item(o, source));
            }
        }
    }
}
