/*
 * Holds the page it serves and offers a command that closes that page's modal navigation at most
 * once.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    [Preserve(AllMembers = true)]
    public class NavegadorViewModel : BindableObject
    {
        ContentPage isPage;
        public NavegadorViewModel(ContentPage p_Page)
        {
            IsPage = p_Page;
        }
        public ContentPage IsPage
        {
            get
            {
                return this.isPage;
            }
            set
            {

                isPage = value;
                OnPropertyChanged("IsPage");

            }
        }

        bool FechouEvento { get; set; } = false;
        #region Ações
        private async void ActionSair()
        {
            if(FechouEvento == false)
            {
                // The flag is set before the await, so a second tap during the pop is ignored. It
                // is never reset, so this instance pops the modal only once.
                FechouEvento = true;
                await IsPage.Navigation.PopModalAsync();
            }
        }
        #endregion
        #region Comandos
        public ICommand CmdSair
        {
            get
            {
                return new Command(ActionSair);
            }
        }
        #endregion

    }
}
