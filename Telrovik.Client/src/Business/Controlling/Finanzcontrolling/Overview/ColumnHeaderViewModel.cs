/*
 * View-model state behind one data grid column header: the column itself, three commands, the
 * header text and a thousand flag. Each setter ignores a value equal to the current one and raises
 * a property change only for a real change, so bound views refresh only when something differs.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    public class ColumnHeaderViewModel : ViewModel
    {
        private DataGridColumn column;

        public DataGridColumn Column
        {
            get => column;
            set
            {
                // Equals falls back to reference equality unless DataGridColumn overrides it, so
                // assigning the same column instance again raises no notification.
                if (Equals(column, value))
                {
                    return;
                }

                column = value;
                OnPropertyChanged();
            }
        }

        private ICommand editColumnCommand;
        private ICommand deleteColumnCommand;
        private ICommand openColumnSelectorCommand;
        private string formattedHeader;
        private bool isThousand;

        public ICommand EditColumnCommand
        {
            get => editColumnCommand;

            set
            {
                // Command instances are compared the same way, so only assigning a new command
                // object notifies the view.
                if (Equals(editColumnCommand, value))
                {
                    return;
                }

                editColumnCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand DeleteColumnCommand
        {
            get => deleteColumnCommand;

            set
            {
                if (Equals(deleteColumnCommand, value))
                {
                    return;
                }

                deleteColumnCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand OpenColumnSelectorCommand
        {
            get => openColumnSelectorCommand;

            set
            {
                if (Equals(openColumnSelectorCommand, value))
                {
                    return;
                }

                openColumnSelectorCommand = value;
                OnPropertyChanged();
            }
        }

        public string FormattedHeader
        {
            get => formattedHeader;
            set
            {
                // An ordinal comparison means a change in letter case alone, such as "Kosten" to
                // "kosten", still counts as a change and notifies.
                if (string.Equals(formattedHeader, value, StringComparison.Ordinal))
                {
                    return;
                }

                formattedHeader = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The header shows as the formatted text wherever the object is turned into a string; this
        /// is null until FormattedHeader is set.
        /// </summary>
        public override string ToString()
        {
            return FormattedHeader;
        }

        /// <summary>
        /// Only a true/false change raises a notification; setting the same flag twice is ignored.
        /// </summary>
        public bool IsThousand
        {
            set
            {
                if (isThousand == value)
                {
                    return;
                }
                isThousand = value;
                OnPropertyChanged();
            }
            get => isThousand;
        }
    }
}
