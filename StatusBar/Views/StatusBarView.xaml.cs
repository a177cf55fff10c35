/*
 * Code-behind for the status bar view, which only loads its XAML.
 */
using System.Windows.Controls;

namespace StatusBar.Views;

public partial class StatusBarView : UserControl
{
    public StatusBarView()
    {
        InitializeComponent();
    }
}
