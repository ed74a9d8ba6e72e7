namespace Telrovik.Client.Business.Controlling.Finanzcontrolling {
    using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
    using Telrovik.Client.Presentation;
    using System;
    using System.Threading.Tasks;

    internal class ComparisonContainerWithZeitraum : ComparisonContainer {
        private readonly Func<BasisDto, Task<decimal?>> zeitraumLoader;
        private decimal? zeitraumSum;

        public ComparisonContainerWithZeitraum(ViewModel owner, Func<BasisDto, Task<decimal?>> loader, Func<BasisDto, Task<decimal?>> zeitraumLoader, Func<BasisDto, Task> opener, int yearOffset, BasisDto defaultBase, params BasisDto[] bases)
            : base(owner, loader, opener, yearOffset, defaultBase, bases) {
                this.zeitraumLoader = zeitraumLoader;
        }

        public decimal? ZeitraumSum {
            get => this.zeitraumSum;
            private set {
                if (this.zeitraumSum is null == value is null && (value is null || this.zeitraumSum.Value == value.Value))
                    return;

                this.zeitraumSum = value;
                this.OnPropertyChanged(nameof(this.ZeitraumSum));
            }
        }

        protected override async Task LoadSum() {
            this.ZeitraumSum = null;
            await base.LoadSum();
            this.ZeitraumSum = await this.zeitraumLoader(Basis);
        }
    }
}
