/*
 * Abstract base for preview tab view models. Subclasses supply a header text and an item count,
 * and the base tracks whether the tab is selected.
 */
using System;
using System.Collections.Generic;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Presentation.Editor.ControlItems;

namespace Telrovik.Client.Presentation.List.Preview
{
    public abstract class PreviewTabViewModel : ViewModel
    {
        public abstract String Header { get; }
        public abstract Int32 ItemsCount { get; }

        private Boolean _isSelected;
        public Boolean IsSelected
        {
            get => _isSelected;
            set
            {
                // Returning on an unchanged value means PropertyChanged is raised only for real
                // changes, which keeps bindings from getting redundant notifications.
                if (_isSelected == value)
                    return;

                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }
}
