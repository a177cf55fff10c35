/*
 * Holds one side of a club comparison: the clubs offered, the chosen club, a season and the chosen
 * club's crest, looked up by club Id. Setting a non-null club raises VereinChanged so the owning
 * view model can react.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Wpf.Infrastructure;
using Bundesliga.Wpf.Infrastructure.Extensions;
using Prism.Mvvm;

using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Comparison.ViewModels
{
	public class ComparisonClubViewModel : BindableBase
	{
		private Verein _verein;
		private IEnumerable<Verein> _vereine;
		private Saison _saison;

		public event Action<Verein> VereinChanged;

		public IEnumerable<Verein> Vereine
		{
			get => _vereine;
			set => SetProperty(ref _vereine, value);
		}

		public Verein Verein
		{
			get => _verein;
			set
			{
				// VereinChanged and the crest notification fire on every set, even when
				// SetProperty finds the value unchanged.
				SetProperty(ref _verein, value);

				if (_verein is not null)
					VereinChanged?.Invoke(_verein);

				RaisePropertyChanged(nameof(Wappen));
			}
		}

		public ImageSource Wappen => _verein is not null
			? VereinsWappen.Logos[Verein.Id].Big.ToImageSource()
			: null;

		public Saison Saison
		{
			get => _saison;
			set => SetProperty(ref _saison, value);
		}
	}
}
