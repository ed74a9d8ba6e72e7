/*
 * Holds one increase value for a cost type and business year, with a description and the creation
 * and change audit fields of IHasChangeData. Each setter returns early on an equal value, and
 * otherwise stores it and raises OnPropertyChanged with the property's name. Kostenart and the
 * person references are compared with static Equals, and the rest with ==.
 */
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using System;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen
{
    [Serializable]
    public class SteigerungDto : Dto, IHasChangeData
    {
        /// <summary>
        ///     Kostenart
        /// </summary>
        public KostenartListDto Kostenart
        {
            get { return vs; }
            set
            {
                // Assigning a different but equal KostenartListDto instance keeps the old
                // reference and raises no event.
                if (Equals(vs, value))
                    return;
                vs = value;
                OnPropertyChanged("Kostenart");
            }
        }
        private KostenartListDto vs;

        /// <summary>
        ///     Wirtschaftsjahr
        /// </summary>
        public int Wirtschaftsjahr
        {
            // An unset business year reads as 0, the default of int.
            get { return vt; }
            set
            {
                if (vt == value)
                    return;
                vt = value;
                OnPropertyChanged("Wirtschaftsjahr");
            }
        }
        private int vt;

        /// <summary>
        ///     Wert
        /// </summary>
        public decimal Wert
        {
            get { return vu; }
            set
            {
                // Decimal == compares numeric value, not scale. Changing 1.0 to 1.00 counts as no
                // change, so the stored value keeps scale 1 and no event is raised.
                if (vu == value)
                    return;
                vu = value;
                OnPropertyChanged("Wert");
            }
        }
        private decimal vu;

        /// <summary>
        ///     Bezeichnung
        /// </summary>
        public string Bezeichnung
        {
            get { return vv; }
            set
            {
                if (vv == value)
                    return;
                vv = value;
                OnPropertyChanged("Bezeichnung");
            }
        }
        private string vv;

        #region IHasChanged properties

        public DateTime? CreatedAt
        {
            get { return vw; }
            set
            {
                // Nullable, so the creation time stays null until set, and assigning null over
                // null raises nothing.
                if (vw == value)
                    return;
                vw = value;
                OnPropertyChanged("CreatedAt");
            }
        }
        private DateTime? vw;

        public PersonListDto CreatedBy
        {
            get { return vx; }
            set
            {
                if (Equals(vx, value))
                    return;
                vx = value;
                OnPropertyChanged("CreatedBy");
            }
        }
        private PersonListDto vx;

        /// <summary>
        /// Not nullable, so until assigned it holds DateTime.MinValue.
        /// </summary>
        public DateTime ModifiedAt
        {
            get { return vy; }
            set
            {
                if (vy == value)
                    return;
                vy = value;
                OnPropertyChanged("ModifiedAt");
            }
        }
        private DateTime vy;

        public PersonListDto ModifiedBy
        {
            get { return vz; }
            set
            {
                // The same Equals rule as for CreatedBy applies: an equal replacement person is
                // ignored.
                if (Equals(vz, value))
                    return;
                vz = value;
                OnPropertyChanged("ModifiedBy");
            }
        }
        private PersonListDto vz;

        #endregion
    }
}
