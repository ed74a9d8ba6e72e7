/*
 * Presents one relation of a workflow definition for a diagram. It classifies the relation as
 * leaving the start, reaching the end or joining two audits, reads source and target ids from it,
 * and looks up their colors. It also formats a priority label and snapshots the conditions. After
 * construction only IsSelected can be set from outside, and it raises change notification.
 */
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Rechnung.WorkflowDefinition;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Rechnung.Workflow
{
    internal class BeziehungViewModel : ViewModel
    {
        private readonly int sourceId;
        private int sourceColor;
        private readonly int targetId;
        private int targetColor;
        private bool isSelected;

        public BeziehungViewModel(PrüfungsbeziehungBaseDto beziehung, int? priority, IEnumerable<ConditionViewModel> conditions,
            Dictionary<int, int> colorDictionary)
        {
            this.Beziehung = beziehung;
            this.IsFromStart = beziehung is StartbeziehungDto;
            this.IsToEnd = beziehung is EndbeziehungDto;

            // A start relation has no source and an end relation no target, so the id and color
            // are read only for the kinds that have them, and the other field stays 0. The id must
            // have a value and be a key in colorDictionary, or Value or the indexer throws.
            if (beziehung is PrüfungsbeziehungDto || beziehung is EndbeziehungDto)
            {
                this.sourceId = beziehung.SourceId.Value;
                this.SourceColor = colorDictionary[this.sourceId];
            }

            if (beziehung is PrüfungsbeziehungDto || beziehung is StartbeziehungDto)
            {
                this.targetId = beziehung.TargetId.Value;
                this.TargetColor = colorDictionary[this.targetId];
            }

            if (priority.HasValue)
            {
                // Priority 0 is the fallback branch and is shown as "sonst"; any other value gets
                // a trailing dot, so 2 becomes "2.". Without a priority the label stays null.
                this.Priority = priority == 0 ? "sonst" : $"{priority}.";
            }

            // ToArray enumerates the possibly lazy sequence once, so conditions produced by
            // GetConditions are created here and not again on every read.
            this.Conditions = conditions.ToArray();
        }

        public PrüfungsbeziehungBaseDto Beziehung { get; }

        public IEnumerable<ConditionViewModel> Conditions { get; }

        public string Priority { get; }

        public bool IsFromStart { get; }

        public bool IsToEnd { get; }

        /// <summary>
        /// Throws for a start relation instead of returning the unset 0 field.
        /// </summary>
        public int SourceId => this.IsFromStart ? throw new System.NotSupportedException("Eine Startbeziehung hat keine Quelle.") : this.sourceId;

        public int SourceColor
        {
            get => this.sourceColor;
            private set
            {
                if (this.sourceColor == value)
                {
                    return;
                }

                this.sourceColor = value;
                this.OnPropertyChanged(nameof(this.SourceColor));
            }
        }

        /// <summary>
        /// Throws for an end relation instead of returning the unset 0 field.
        /// </summary>
        public int TargetId => this.IsToEnd ? throw new System.NotSupportedException("Eine Endbeziehung hat kein Ziel.") : this.targetId;

        public int TargetColor
        {
            get => this.targetColor;
            private set
            {
                if (this.targetColor == value)
                {
                    return;
                }

                this.targetColor = value;
                this.OnPropertyChanged(nameof(this.TargetColor));
            }
        }

        public bool IsSelected
        {
            get => this.isSelected;
            set
            {
                if (this.isSelected == value)
                {
                    return;
                }

                this.isSelected = value;
                this.OnPropertyChanged(nameof(this.IsSelected));
            }
        }
    }
}
