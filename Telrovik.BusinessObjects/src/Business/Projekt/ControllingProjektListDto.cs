// ReSharper disable once CheckNamespace
namespace Telrovik.BusinessObjects.Business.Projekt {
    using System;

    /// <summary>
    /// A project list entry that adds a nullable KostenstelleId. Its setter skips OnPropertyChanged
    /// when the value is unchanged, and two nulls count as equal.
    /// </summary>
    [Serializable]
    public class ControllingProjektListDto : ProjektListDto {
        public int? KostenstelleId {
            get => this.kostenstelleId;
            set {
                if (Nullable.Equals(this.kostenstelleId, value)) {
                    return;
                }

                this.kostenstelleId = value;

                this.OnPropertyChanged();
            }
        }

        private int? kostenstelleId;
    }
}
