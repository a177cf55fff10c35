/*
 * Bindable view model for the menu view; SetProperty raises PropertyChanged for Message only when
 * the new value differs.
 */
using Prism.Mvvm;

namespace Menu.ViewModels
{
   public class MenuViewModel : BindableBase
   {
      private string _message;
      public string Message
      {
         get => _message;
         set => SetProperty(ref _message, value);
      }

      public MenuViewModel()
      {
         Message = "MenuView";
      }
   }
}
