// ReSharper disable once CheckNamespace
namespace Telrovik.BusinessObjects.Business {
    using System;
    using System.ComponentModel.DataAnnotations;
    using Attributes;
    using Common;
    using Shared;

    /// <summary>
    /// A tag DTO with a required Name, two flags bound to the Rechnung license module, and the
    /// deletion flag required by IHasDeletedState. ToString returns Name, so a tag displays as its
    /// name.
    /// </summary>
    [Serializable]
    [EntityDisplay("Tag", "Tags", Gender.Male)]
    public class TagDto : MinimalDto, IHasDeletedState {
        /// <summary>
        /// Limited to 100 characters only by annotation. The ordinal comparison in the setter means
        /// a change of letter case alone still notifies.
        /// </summary>
        [Required]
        [Display(Order = 1)]
        [MaxLength(100)]
        public string Name {
            get => this.name;
            set {
                if (string.Equals(this.name, value, StringComparison.Ordinal)) {
                    return;
                }

                this.name = value;

                this.OnPropertyChanged();
            }
        }


        /// <summary>
        /// InRechnung and InAufteilung both carry RequiredModule(LicenseModule.Rechnung) but are
        /// independent, and neither setter touches the other flag.
        /// </summary>
        [Display(Order = 2, Name ="In Rechnung")]
        [RequiredModule(LicenseModule.Rechnung)]
        public bool InRechnung {
            get => this.inRechnung;
            set {
                if(this.inRechnung == value) {
                    return;
                }

                this.inRechnung = value;

                this.OnPropertyChanged();
            }
        }

        [Display(Order = 3, Name = "In Aufteilung")]
        [RequiredModule(LicenseModule.Rechnung)]
        public bool InAufteilung {
            get => this.inAufteilung;
            set {
                if(this.inAufteilung == value) {
                    return;
                }

                this.inAufteilung = value;

                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting this only stores the flag and notifies. Nothing in this class removes or hides
        /// the tag.
        /// </summary>
        public bool IsDeleted {
            get => this.isDeleted;
            set {
                if(this.isDeleted == value) {
                    return;
                }

                this.isDeleted = value;

                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns null while Name is unset, so code that formats a tag can receive null instead of
        /// text.
        /// </summary>
        public override string ToString() {
            return this.Name;
        }

        private string name;
        private bool inRechnung, inAufteilung, isDeleted;
    }
}
