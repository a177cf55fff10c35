/*
 * Code-behind for an empty user control, which only loads its XAML markup in the constructor.
 */
using System.Windows.Controls;

#pragma warning disable RCS1046 // Asynchronous method name should end with 'Async'.

namespace Bundesliga.Wpf.Infrastructure.UI
{
    public partial class ClubSelectionView : UserControl
    {
        public ClubSelectionView()
        {
            // InitializeComponent loads the XAML markup of the control.
            InitializeComponent();
        }
    }
}
