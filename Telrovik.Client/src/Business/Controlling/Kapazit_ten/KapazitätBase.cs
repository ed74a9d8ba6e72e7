using System;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Kapazitäten
{
    /// <summary>
    /// Stellt die Grundlage für die Darstellung von Kapazitätswerten dar.
    /// </summary>
    abstract class KapazitätBase : ViewModel, IColorIndexed
    {
        /// <summary>
        /// The shared capture context; it is never null, as the constructor enforces.
        /// </summary>
        protected readonly Kapazitätserfassung context;
        private int _ColorIndex;
        
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="KapazitätBase"/> Klasse.
        /// </summary>
        /// <param name="context">Der Kontext.</param>
        protected KapazitätBase(Kapazitätserfassung context)
        {
            this.context = context ?? throw new ArgumentNullException(nameof(context));
        }

        #region IColorIndexed Members

        /// <summary>
        /// Ruft ein Wert ab, der den Index der Farbe angibt.
        /// </summary>
        public int ColorIndex
        {
            get
            {
                return this._ColorIndex;
            }
            set
            {
                // Equal values raise no notification, which avoids redundant redraws of bound
                // colors.
                if (this._ColorIndex == value)
                    return;
                this._ColorIndex = value;
                OnPropertyChanged(nameof(ColorIndex));
            }
        }

        #endregion

        /// <summary>
        /// Zeigt an, ob Kapazitätswerte geändert wurden.
        /// </summary>
        public bool IsChanged { get; set; }

        /// <summary>
        /// Meldet dem Kontext eine Änderung.
        /// </summary>
        protected void OnChanged()
        {
            // Forwards to the context. It does not set IsChanged on this instance.
            this.context.OnChanged();
        }
    }
}
