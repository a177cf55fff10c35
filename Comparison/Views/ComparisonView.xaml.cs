/*
 * Code-behind for the comparison view that only loads its XAML content.
 */
namespace Comparison.Views
{
	public partial class ComparisonView
	{
		public ComparisonView()
		{
			InitializeComponent();
		}
	}
}
