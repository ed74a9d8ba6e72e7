/*
 * Holds a payment term as a day count and a due date that are kept in step, both measured from the
 * date part of the invoice creation date. Setting either one recomputes the other, refreshes
 * whether the due date lies before today, and raises change and error notifications. A missing day
 * count is reported as a validation error.
 */
using System;
using System.Collections;
using System.Linq;

namespace Telrovik.Client.Business.Rechnung
{
	internal abstract class ZahlungsbedingungBaseItemViewModel : Presentation.ViewModel
	{
		private DateTime rechnungCreatedAt;
		private byte? tage;
		private DateTime? fälligkeitsdatum;
		private bool isFälligkeitsdatumElapsed;

		protected ZahlungsbedingungBaseItemViewModel(DateTime rechnungCreatedAt, byte? tage)
		{
			RechnungCreatedAt = rechnungCreatedAt;
			Tage = tage;
			UpdateFälligkeitsdatumFromTage();
		}

		public DateTime RechnungCreatedAt
		{
			get => rechnungCreatedAt;
			// Changing the creation date does not recompute the due date or the day count; they
			// update only when Tage or Fälligkeitsdatum is set.
			set
			{
				if (DateTime.Equals(rechnungCreatedAt, value))
					return;
				rechnungCreatedAt = value;
				OnPropertyChanged(nameof(RechnungCreatedAt));
			}
		}

		public byte? Tage
		{
			get => tage;
			set
			{
				if (Equals(tage, value))
					return;
				tage = value;
				OnPropertyChanged(nameof(HasErrors));
				UpdateFälligkeitsdatumFromTage();
				OnPropertyChanged(nameof(Tage));
				OnPropertyChanged(nameof(Fälligkeitsdatum));
				OnErrorsChanged(nameof(Tage));
			}
		}

		public DateTime? Fälligkeitsdatum
		{
			get => fälligkeitsdatum;
			set
			{
				if (Equals(fälligkeitsdatum, value))
					return;
				fälligkeitsdatum = value;
				// Days are counted from midnight of the creation date, so a creation on 3 March
				// and a due date of 17 March give 14. Clearing the date clears the day count,
				// which HasErrors then reports.
				tage = value.HasValue ? (byte) (value.Value - RechnungCreatedAt.Date).Days : null;
				OnPropertyChanged(nameof(Fälligkeitsdatum));
				OnPropertyChanged(nameof(Tage));
				OnPropertyChanged(nameof(HasErrors));
				OnErrorsChanged(nameof(Tage));
				UpdateElapsed();
			}
		}

		public bool IsFälligkeitsdatumElapsed
		{
			get => isFälligkeitsdatumElapsed;
			private set
			{
				if (isFälligkeitsdatumElapsed == value)
					return;
				isFälligkeitsdatumElapsed = value;
				OnPropertyChanged(nameof(IsFälligkeitsdatumElapsed));
			}
		}

		private void UpdateElapsed()
		{
			var fälligkeitsdatum = Fälligkeitsdatum;
			var now = DateTime.Now.Date;

			// A null due date compares as false, so a missing date never counts as elapsed, and a
			// due date of today is not elapsed either.
			IsFälligkeitsdatumElapsed = fälligkeitsdatum < now;
		}

		public override bool HasErrors => !Tage.HasValue;

		private void UpdateFälligkeitsdatumFromTage()
		{
			// Writes the field directly so that the Fälligkeitsdatum setter, which would recompute
			// Tage, is not triggered.
			fälligkeitsdatum = Tage.HasValue ? RechnungCreatedAt.Date.AddDays(Tage.Value) : null;
			UpdateElapsed();
		}

		public override IEnumerable GetErrors(string propertyName)
		{
			// Appends the missing-days message to whatever errors the base reports for Tage.
			if (propertyName == nameof(Tage) && !Tage.HasValue)
				return base.GetErrors(propertyName).OfType<object>().Concat(new[] {"Es wurde keine Anzahl der Tage angegeben."});

			return base.GetErrors(propertyName);
		}
	}
}
