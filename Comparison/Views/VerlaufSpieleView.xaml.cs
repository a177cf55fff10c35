/*
 * Code-behind for the history view that only loads its XAML content.
 */
namespace Comparison.Views
{
	public partial class VerlaufSpieleView
	{
		public VerlaufSpieleView()
		{
			InitializeComponent();
		}
	}
}
