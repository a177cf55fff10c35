/*
 * Code-behind for this view that only loads its XAML content.
 */
namespace Comparison.Views
{
	public partial class Platzierungsverlauf
	{
		public Platzierungsverlauf()
		{
			InitializeComponent();
		}
	}
}
