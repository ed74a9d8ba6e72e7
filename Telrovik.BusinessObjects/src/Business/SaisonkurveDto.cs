// ReSharper disable once CheckNamespace
namespace Telrovik.BusinessObjects.Business {
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Attributes;
    using Common;
    using Staff;

    /// <summary>
    /// Detail DTO for a seasonal curve: twelve monthly values M1 to M12, shown as percentages in
    /// the Verteilung group, plus creation and modification data. It extends SaisonkurveListDto,
    /// which holds only the required Name and lists this type as known, so a detail instance can be
    /// serialized where the list type is declared. Every setter skips OnPropertyChanged when the
    /// new value equals the old one.
    /// </summary>
    [Serializable]
    [EntityDisplay("Saisonkurve", "Saisonkurven", Gender.Female)]
    [DisplayGroup(1, "Verteilung")]
    public class SaisonkurveDto : SaisonkurveListDto, IPreviewDto, IHasChangeData {
        /// <summary>
        /// The value is a fraction, and format P2 multiplies it by 100, so 0.0833 shows as 8.33 %
        /// (the symbol placement depends on culture). The twelve values are independent, and no
        /// setter checks their sum.
        /// </summary>
        [Display(Name = "Januar", GroupName = "Verteilung", Order = 1)]
        [DisplayFormat(DataFormatString = "P2")]
        public decimal M1 {
            get => this.m1;
            set {
                // Decimal equality ignores scale, so assigning 0.10 over 0.1 raises no
                // notification.
                if (decimal.Equals(this.m1, value)) {
                    return;
                }

                this.m1 = value;

                this.OnPropertyChanged();
            }
        }


        /// <summary>
        /// Display Order runs from 1 to 12 with the month number, which fixes the column sequence
        /// within Verteilung.
        /// </summary>
        [Display(Name = "Februar", GroupName = "Verteilung", Order = 2)]
        [DisplayFormat(DataFormatString = "P2")]
        public decimal M2 {
            get => this.m2;
            set {
                if (decimal.Equals(this.m2, value)) {
                    return;
                }

                this.m2 = value;

                this.OnPropertyChanged();
            }
        }


        [Display(Name = "März", GroupName = "Verteilung", Order = 3)]
        [DisplayFormat(DataFormatString = "P2")]
        public decimal M3 {
            get => this.m3;
            set {
                if (decimal.Equals(this.m3, value)) {
                    return;
                }

                this.m3 = value;

                this.OnPropertyChanged();
            }
        }


        [Display(Name = "April", GroupName = "Verteilung", Order = 4)]
        [DisplayFormat(DataFormatString = "P2")]
        public decimal M4 {
            get => this.m4;
            set {
                if (decimal.Equals(this.m4, value)) {
                    return;
                }

                this.m4 = value;

                this.OnPropertyChanged();
            }
        }


        [Display(Name = "Mai", GroupName = "Verteilung", Order = 5)]
        [DisplayFormat(DataFormatString = "P2")]
        public decimal M5 {
            get => this.m5;
            set {
                if (decimal.Equals(this.m5, value)) {
                    return;
                }

                this.m5 = value;

                this.OnPropertyChanged();
            }
        }


        [Display(Name = "Juni", GroupName = "Verteilung", Order = 6)]
        [DisplayFormat(DataFormatString = "P2")]
        public decimal M6 {
            get => this.m6;
            set {
                if (decimal.Equals(this.m6, value)) {
                    return;
                }

                this.m6 = value;

                this.OnPropertyChanged();
            }
        }


        [Display(Name = "Juli", GroupName = "Verteilung", Order = 7)]
        [DisplayFormat(DataFormatString = "P2")]
        public decimal M7 {
            get => this.m7;
            set {
                if (decimal.Equals(this.m7, value)) {
                    return;
                }

                this.m7 = value;

                this.OnPropertyChanged();
            }
        }


        [Display(Name = "August", GroupName = "Verteilung", Order = 8)]
        [DisplayFormat(DataFormatString = "P2")]
        public decimal M8 {
            get => this.m8;
            set {
                if (decimal.Equals(this.m8, value)) {
                    return;
                }

                this.m8 = value;

                this.OnPropertyChanged();
            }
        }


        [Display(Name = "September", GroupName = "Verteilung", Order = 9)]
        [DisplayFormat(DataFormatString = "P2")]
        public decimal M9 {
            get => this.m9;
            set {
                if (decimal.Equals(this.m9, value)) {
                    return;
                }

                this.m9 = value;

                this.OnPropertyChanged();
            }
        }


        [Display(Name = "Oktober", GroupName = "Verteilung", Order = 10)]
        [DisplayFormat(DataFormatString = "P2")]
        public decimal M10 {
            get => this.m10;
            set {
                if (decimal.Equals(this.m10, value)) {
                    return;
                }

                this.m10 = value;

                this.OnPropertyChanged();
            }
        }


        [Display(Name = "November", GroupName = "Verteilung", Order = 11)]
        [DisplayFormat(DataFormatString = "P2")]
        public decimal M11 {
            get => this.m11;
            set {
                if (decimal.Equals(this.m11, value)) {
                    return;
                }

                this.m11 = value;

                this.OnPropertyChanged();
            }
        }


        [Display(Name = "Dezember", GroupName = "Verteilung", Order = 12)]
        [DisplayFormat(DataFormatString = "P2")]
        public decimal M12 {
            get => this.m12;
            set {
                if (decimal.Equals(this.m12, value)) {
                    return;
                }

                this.m12 = value;

                this.OnPropertyChanged();
            }
        }


        /// <summary>
        /// Nullable, so a curve can have no creation time. Nullable.Equals treats two nulls as
        /// equal, so setting null again does not notify.
        /// </summary>
        public DateTime? CreatedAt {
            get => this.createdAt;
            set {
                if (Nullable.Equals(this.createdAt, value)) {
                    return;
                }

                this.createdAt = value;

                this.OnPropertyChanged();
            }
        }


        /// <summary>
        /// Compared with static object.Equals, which handles null on either side and otherwise
        /// defers to PersonListDto's own Equals.
        /// </summary>
        public PersonListDto CreatedBy {
            get => this.createdBy;
            set {
                if (Equals(this.createdBy, value)) {
                    return;
                }

                this.createdBy = value;

                this.OnPropertyChanged();
            }
        }


        /// <summary>
        /// Unlike CreatedAt this value is not nullable, so when it is unset it holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ModifiedAt {
            get => this.modifiedAt;
            set {
                // DateTime equality compares ticks only, so the same ticks with a different Kind
                // count as unchanged and raise no notification.
                if (DateTime.Equals(this.modifiedAt, value)) {
                    return;
                }

                this.modifiedAt = value;

                this.OnPropertyChanged();
            }
        }


        /// <summary>
        /// Uses the same null-tolerant comparison as CreatedBy.
        /// </summary>
        public PersonListDto ModifiedBy {
            get => this.modifiedBy;
            set {
                if (Equals(this.modifiedBy, value)) {
                    return;
                }

                this.modifiedBy = value;

                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// One backing field per month, each defaulting to 0 until it is set.
        /// </summary>
        private decimal m1, m2, m3, m4, m5, m6, m7, m8, m9, m10, m11, m12;
        private DateTime? createdAt;
        private PersonListDto createdBy;
        private DateTime modifiedAt;
        private PersonListDto modifiedBy;
    }

    /// <summary>
    /// List form of a seasonal curve that carries only Name. The KnownType entry lets
    /// SaisonkurveDto instances be serialized where this type is declared.
    /// </summary>
    [Serializable]
    [KnownType(typeof(SaisonkurveDto))]
    public class SaisonkurveListDto : Dto {
        /// <summary>
        /// Required and limited to 50 characters only by annotation. The setter itself stores any
        /// value, including null.
        /// </summary>
        [Required]
        [DisplayPart(1)]
        [Display(GroupName = "^", Order = 1)]
        [MaxLength(50)]
        public string Name {
            get => this.name;
            set {
                // Ordinal comparison, so a change of letter case alone counts as a change.
                if (string.Equals(this.name, value, StringComparison.Ordinal)) {
                    return;
                }

                this.name = value;

                this.OnPropertyChanged();
            }
        }

        private string name;
    }
}
