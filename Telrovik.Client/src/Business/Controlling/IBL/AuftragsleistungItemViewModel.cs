/*
 * Bindable row of an order's service list. It holds an id, a service type, a batch size, a
 * quantity and a batch price. Every setter returns early when the value is unchanged. Changes to
 * Los, Menge or Preis also raise a notification for Gesamtpreis, which is computed on each read
 * and has no field.
 */
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.IBL
{
    /// <summary>
    /// One row per service type: quantity and price of the service, the price applying to a batch
    /// (Los) of pieces.
    /// </summary>
    class AuftragsleistungItemViewModel : ViewModel
    {
        private int id;

        private LeistungsartDto leistungsart;

        /// <summary>
        /// Number of pieces per batch. Zero makes Gesamtpreis zero instead of dividing by it.
        /// </summary>
        private int los;

        /// <summary>
        /// Quantity in pieces. It is divided by Los to get the number of batches.
        /// </summary>
        private decimal menge;

        /// <summary>
        /// Price of one whole batch of Los pieces, not of a single piece.
        /// </summary>
        private decimal preis;

        public int Id
        {
            get
            {
                return id;
            }

            set
            {
                if (id == value)
                    return;

                id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public LeistungsartDto Leistungsart
        {
            get
            {
                return leistungsart;
            }

            set
            {
                // The static Equals copes with null on either side, so setting a service type from
                // or to null still notifies.
                if (Equals(leistungsart, value))
                    return;

                leistungsart = value;
                OnPropertyChanged(nameof(Leistungsart));
            }
        }

        public int Los
        {
            get
            {
                return los;
            }

            set
            {
                if (los == value)
                    return;

                los = value;
                OnPropertyChanged(nameof(Los));
                // Gesamtpreis depends on the batch size, so bindings to it are refreshed as well.
                OnPropertyChanged(nameof(Gesamtpreis));
            }
        }

        public decimal Menge
        {
            get
            {
                return menge;
            }

            set
            {
                if (menge == value)
                    return;

                menge = value;
                OnPropertyChanged(nameof(Menge));
                // The quantity feeds Gesamtpreis, which is announced with it.
                OnPropertyChanged(nameof(Gesamtpreis));
            }
        }

        public decimal Preis
        {
            get
            {
                return preis;
            }

            set
            {
                if (preis == value)
                    return;

                preis = value;
                OnPropertyChanged(nameof(Preis));
                // A new batch price changes Gesamtpreis in proportion: 25 batches at 10 become 250
                // when the price is raised to 10 per piece.
                OnPropertyChanged(nameof(Gesamtpreis));
            }
        }

        /// <summary>
        /// Quantity in batches times the batch price; e.g. 250 pieces at 10 per batch of 100 give 25.
        /// </summary>
        public decimal Gesamtpreis => Los == 0 ? 0 : Menge / Los * Preis;
    }
}
