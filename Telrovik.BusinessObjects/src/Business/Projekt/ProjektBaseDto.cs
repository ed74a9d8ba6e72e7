// ReSharper disable once CheckNamespace
namespace Telrovik.BusinessObjects.Business.Projekt {
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Common;
    using JetBrains.Annotations;

    /// <summary>
    /// Abstract base for the full project DTOs, adding Themenfeld and Bemerkung on top of the
    /// preview base. The KnownType entries let ClusterDto and ProjektDto instances pass
    /// DataContract serialization where this base type is declared.
    /// </summary>
    [PublicAPI]
    [Serializable]
    [KnownType(typeof(ClusterDto))]
    [KnownType(typeof(ProjektDto))]
    public abstract class ProjektBaseDto : ProjektPreviewBaseDto, IBusinessBaseObjectDto {
        /// <summary>
        /// Ordinal comparison, so changing only the letter case still counts as a change and
        /// notifies.
        /// </summary>
        [Display(Order = 3, GroupName = "Stammdaten")]
        public string Themenfeld {
            get => this.themenfeld;
            set {
                if(string.Equals(this.themenfeld, value, StringComparison.Ordinal)) {
                    return;
                }

                this.themenfeld = value;

                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// DataType.Html declares this text as HTML content, and it is placed first in the
        /// Bemerkung display group.
        /// </summary>
        [Display(Order = 1, GroupName = "Bemerkung")]
        [DataType(DataType.Html)]
        public string Bemerkung {
            get => this.bemerkung;
            set {
                if(string.Equals(this.bemerkung, value, StringComparison.Ordinal)) {
                    return;
                }

                this.bemerkung = value;

                this.OnPropertyChanged();
            }
        }

        private string themenfeld, bemerkung;
    }
}
