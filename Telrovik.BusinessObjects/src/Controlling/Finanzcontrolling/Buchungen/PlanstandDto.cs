/*
 * Describes one plan state: its name, its date, a read-only base, and the creation and change
 * audit fields that IHasChangeData requires. Setters store and notify only on a real change. Value
 * types and strings are compared with ==, and the person references with static Equals, which
 * defers to an overridden Equals when both are non-null. Instances render as their date and sort
 * by it, so plan states order chronologically.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.BusinessObjects.Attributes;

namespace Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen
{
    [Serializable]
    [EntityDisplay("Planstand", "Planstände", Gender.Male, IconColorHex = "#5A0033")]
    public class PlanstandDto : Dto, IPreviewDto, IHasChangeData
    {
        /// <summary>
        /// New instances start as writable through the IsWritable member inherited from the base
        /// class.
        /// </summary>
        public PlanstandDto()
        {
            IsWritable = true;
        }

        /// <summary>
        ///     Datum letzte Änderung
        /// </summary>
        [Display(GroupName = "^", Order = 2)]
        [ReadOnly(true)]
        [DataType(DataType.Date)]
        public DateTime Datum
        {
            get { return vh; }
            set
            {
                if (vh == value)
                    return;
                vh = value;
                OnPropertyChanged("Datum");
            }
        }
        private DateTime vh;

        /// <summary>
        ///     Name
        /// </summary>
        [Display(GroupName = "^", Order = 1)]
        public string Name
        {
            get { return vi; }
            set
            {
                if (vi == value)
                    return;
                vi = value;
                OnPropertyChanged("Name");
            }
        }
        private string vi;

        /// <summary>
        ///     Basis
        /// </summary>
        [Display(Order = 3)]
        [ReadOnly(true)]
        public BasisDto Basis
        {
            get { return vj; }
            set
            {
                if (vj == value)
                    return;
                vj = value;
                OnPropertyChanged("Basis");
            }
        }
        private BasisDto vj;

        public DateTime? CreatedAt
        {
            get { return vk; }
            set
            {
                if (vk == value)
                    return;
                vk = value;
                OnPropertyChanged("CreatedAt");
            }
        }
        private DateTime? vk;

        public PersonListDto CreatedBy
        {
            get { return vl; }
            set
            {
                // A distinct PersonListDto instance that Equals treats as equal to the current one
                // leaves the field unchanged and raises no event.
                if (Equals(vl, value))
                    return;
                vl = value;
                OnPropertyChanged("CreatedBy");
            }
        }
        private PersonListDto vl;

        /// <summary>
        /// Unlike CreatedAt, this value is not nullable, so it reads as DateTime.MinValue until it
        /// is assigned.
        /// </summary>
        public DateTime ModifiedAt
        {
            get { return vm; }
            set
            {
                if (vm == value)
                    return;
                vm = value;
                OnPropertyChanged("ModifiedAt");
            }
        }
        private DateTime vm;

        public PersonListDto ModifiedBy
        {
            get { return vn; }
            set
            {
                if (Equals(vn, value))
                    return;
                vn = value;
                OnPropertyChanged("ModifiedBy");
            }
        }
        private PersonListDto vn;

        public override string ToString()
        {
            // Formatted with the current culture's short date pattern, and Name does not appear.
            return Datum.ToShortDateString();
        }

        public override int CompareTo(object obj)
        {
            // Another plan state is compared by Datum alone, earlier first, so two states with the
            // same date compare as 0 whatever their names. Any other object is left to the base
            // comparison.
            var planstand = obj as PlanstandDto;
            if (planstand != null)
                return Datum.CompareTo(planstand.Datum);

            return base.CompareTo(obj);
        }
    }
}
