/*
 * Code-behind for the menu view; the constructor only loads its XAML, which holds an empty menu.
 */
using Menu.ViewModels;
using System.Windows.Controls;

namespace Menu.Views
{
   /// <summary>
   /// Interaction logic for MenuView.xaml
   /// </summary>
   public partial class MenuView : UserControl
   {
      public MenuView()
      {
         InitializeComponent();
      }
   }
}
