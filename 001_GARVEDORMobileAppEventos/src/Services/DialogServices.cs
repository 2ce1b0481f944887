/*
 * Static helpers that show alerts on the current MainPage and toasts through Acr.UserDialogs.
 * Application.Current.MainPage must be set before any alert can be shown.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    [Preserve(AllMembers = true)]
    public static class DialogServices
    {
        public static async Task MostrarMensagem(string titulo, string mensagem)
        {
            await Application.Current.MainPage.DisplayAlert(titulo, mensagem, "Ok");
        }

        /// <summary>
        /// Tells the user that a request to the server failed.
        /// </summary>
        public static async Task MostrarErroConexao()
        {
            await MostrarMensagem("", "Não foi possível se conectar ao GARVEDOR EVENTS, verifique sua conexão de internet ou tente novamente mais tarde.");
        }

        public static async Task<bool> ConfirmacaoMensagem(string titulo, string mensagem, string sim, string nao)
        {
            // Returns true when the user taps the sim button and false when the user taps nao.
            var val = await Application.Current.MainPage.DisplayAlert(titulo, mensagem, sim, nao);
            return val;
        }

        public static void MostrarToast(string mensagem, int tempo)
        {
            var toast = new ToastConfig(mensagem);

            // tempo is read as seconds, so a value of 3 shows the toast for three seconds.
            toast.Duration = TimeSpan.FromSeconds(tempo);
            
            
            toast.Position = ToastPosition.Bottom;

            
            // FromArgb with three arguments gives a fully opaque colour.
            toast.SetBackgroundColor(System.Drawing.Color.FromArgb(165, 42, 42));

            UserDialogs.Instance.Toast(toast);
        }
    }
}
