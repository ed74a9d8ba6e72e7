using Telrovik.BusinessObjects.Rechnung.WorkflowDefinition;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Presentation;
using System;

namespace Telrovik.Client.Business.Rechnung.Workflow
{
    /// <summary>
    /// ViewModel für eine prüfung.
    /// </summary>
    class PrüfungViewModel : ViewModel
    {
        private readonly WorkflowContainer container;
        private bool isSelected;
        private bool isHighlighted;
        /// <summary>
        /// Created on first access, so the history is only loaded from the service for steps that
        /// are actually shown.
        /// </summary>
        private Lazy<PrüfungPermissionHistory> permissionHistory;

        public PrüfungViewModel(PrüfungDto prüfung, WorkflowContainer container, int row, int column)
        {
            Id = prüfung.Id;
            Prüfung = prüfung;
            this.container = container ?? throw new ArgumentNullException(nameof(container));
            // IsSelected is still false here, so no change notification is raised.
            ResetPermissionHistory();

            // A negative row or column marks a step outside the steps, in the orphan column. Row
            // and Column then stay 0.
            if (row >= 0 && column >= 0)
            {
                Row = row;
                Column = column;
            } 
            else
            {
                IsOutside = true;
            }

            // Any Prüfung that is not an AufteilungsprüfungDto counts as "Rechnung".
            Discriminator = prüfung is AufteilungsprüfungDto ? "Aufteilung" : "Rechnung";
            if (prüfung is RechnungsprüfungDto rp)
            {
                HasAufteilungScope = true;
                AufteilungScope = rp.AufteilungScope;
            }
            // Always false for steps that are not AufteilungsprüfungDto.
            CanAufteilungsverantwortlicherAudit = prüfung is AufteilungsprüfungDto ap && ap.CanAufteilungsverantwortlicherAudit;
        }

        /// <summary>
        /// Id der Prüfung.
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// Art der Prüfung.
        /// </summary>
        public string Discriminator { get; }

        /// <summary>
        /// Ob ein Aufteilungsverantwortlicher manuell Prüfschritte freigeben kann.
        /// </summary>
        public bool CanAufteilungsverantwortlicherAudit { get; }

        /// <summary>
        /// Aufteilungsbereich.
        /// </summary>
        public AufteilungScope AufteilungScope { get; }

        /// <summary>
        /// Ob es einen Aufteilungsbereich gibt.
        /// </summary>
        public bool HasAufteilungScope { get; }

        /// <summary>
        /// Die zugrundeliegende Prüfung.
        /// </summary>
        public PrüfungDto Prüfung { get; }

        /// <summary>
        /// Die Zeile der Prüfung.
        /// </summary>
        public int Row { get; }

        /// <summary>
        /// Die Spalte der Prüfung.
        /// </summary>
        public int Column { get; }

        /// <summary>
        /// Ob die Prüfung außerhalb der Schritte (in der verwaisten Spalte) steht.
        /// </summary>
        public bool IsOutside { get; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                    return;

                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
        public bool IsHighlighted
        {
            get => isHighlighted;
            set
            {
                if (isHighlighted == value)
                    return;

                isHighlighted = value;
                OnPropertyChanged(nameof(IsHighlighted));
            }
        }

        /// <summary>
        /// Übersicht über verschiedene zeitliche Zuordnung von Personen.
        /// </summary>
        public PrüfungPermissionHistory PermissionHistory => permissionHistory.Value;

        /// <summary>
        /// Setzt <see cref="PermissionHistory"/> zurück.
        /// </summary>
        public void ResetPermissionHistory()
        {
            // container.From and container.Until are read only when the history is first accessed,
            // not when this reset is made.
            permissionHistory = new Lazy<PrüfungPermissionHistory>(() => new PrüfungPermissionHistory(Prüfung, container.From, container.Until));
            // Only a selected step has its history on screen, so only then is the new instance
            // requested at once. Other steps pick it up when next accessed.
            if (IsSelected)
                OnPropertyChanged(nameof(PermissionHistory));
        }
    }
}
