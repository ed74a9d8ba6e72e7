// ReSharper disable once CheckNamespace
namespace Telrovik.BusinessObjects.Business.Projekt {
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Attributes;
    using Common;
    using Extensions;

    /// <summary>
    /// ClusterDto, ClusterListDto and ClusterPreviewDto are the detail, list and preview forms of a
    /// cluster. ClusterDto takes its annotations from ClusterDtoMetadata, which derives from
    /// ClusterPreviewDto, and ClusterPreviewDto in turn names ClusterListDto as its metadata type.
    /// ClusterListDto carries the entity display names and icon colour.
    /// </summary>
    [Serializable]
    [MetadataType(typeof(ClusterDtoMetadata))]
    public class ClusterDto : ProjektBaseDto, IBusinessBaseSummeDto {
    }


    /// <summary>
    /// Acts only as a metadata source, and NotMapped keeps it out of any entity mapping.
    /// </summary>
    [Serializable]
    [NotMapped]
    internal class ClusterDtoMetadata : ClusterPreviewDto {
        /// <summary>
        /// Metadata properties are matched to ClusterDto by name, so the object type here does not
        /// have to match the real property. This one only adds ReadOnly(true) to Projektbeginn.
        /// </summary>
        [ReadOnly(true)]
        public object Projektbeginn {
            get => this.projektbeginn;
            set {
                if (Equals(this.projektbeginn, value)) {
                    return;
                }

                this.projektbeginn = value;

                this.OnPropertyChanged();
            }
        }


        /// <summary>
        /// Matched by name in the same way, and marks Projektende read-only.
        /// </summary>
        [ReadOnly(true)]
        public object Projektende {
            get => this.projektende;
            set {
                if (Equals(this.projektende, value)) {
                    return;
                }

                this.projektende = value;

                this.OnPropertyChanged();
            }
        }

        private object projektbeginn, projektende;
    }


    [Serializable]
    [EntityDisplay("Cluster", "Cluster", Gender.Male, IconColorHex = "#042c77")]
    public class ClusterListDto : ProjektListBaseDto, IBusinessBaseSummeDto {
    }


    [Serializable]
    [MetadataType(typeof(ClusterListDto))]
    public class ClusterPreviewDto : ProjektPreviewBaseDto {
    }
}
