/*
 * Code-behind for the streak view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Statistics.Views
{
	public partial class StreakView : UserControl
	{
		public StreakView() {
			InitializeComponent();
		}
	}
}
