/*
 * Popup for one chat entry, passed to the constructor, whose delete tap posts that entry's id to
 * the web API with the signed-in user's token. On success the entry is removed from its own
 * ItemsChat collection and a toast shows; otherwise a message shows. The popup then closes.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views;
using System.Net.Http;
using GARVEDOR.MobileApp.Eventos.Models;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FrmPopOpcoesChat : Rg.Plugins.Popup.Pages.PopupPage
    {   
        public FeedChatDados IsChat { get; set; }
        public FrmPopOpcoesChat (FeedChatDados p_ChatDados)
		{
            InitializeComponent();
            IsChat = p_ChatDados;
        }

        // método usado ao fechar a página FrmPopOpcoesChat
        public async void OnClose()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        // desativa o botão voltar do player de android
        // desta forma é preciso utilizar o método OnClose() para fechar a página
        protected override bool OnBackButtonPressed()
        {
            //Return false if you don't want the page to be dismissed
            return true;
        }

        private async void TapGestureApagarChat_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The id goes in the URL path with a null body; the bool reply says whether the
                // server deleted the chat.
                var retorno = await JsonServices.PostAsyncSecure<bool>(AppSettings.WebApiUrl, $"/np/eventos/api/feedChat/PostExcluirChat/{IsChat.idFeedAmizadeChat}", GARVEDOR.MobileApp.Eventos.Services.UsuarioServices.UsuarioApp.token_type, GARVEDOR.MobileApp.Eventos.Services.UsuarioServices.UsuarioApp.access_token, null);

                if (retorno)
                {
                    // The entry removes itself from the collection it references, so a list bound
                    // to it drops the row.
                    IsChat.ItemsChat.Remove(IsChat);
                    GARVEDOR.MobileApp.Eventos.Services.DialogServices.MostrarToast("Chat apagado", 1);
                }
                else
                    await DialogServices.MostrarMensagem("", "Não foi possível apagar este chat, tente novamente mais tarde...");
            }
            catch(Exception)
            {
                // Any exception, such as a network failure, gets the same message as a false
                // reply.
                await DialogServices.MostrarMensagem("", "Não foi possível apagar este chat, tente novamente mais tarde...");
            }

            // Reached after success, refusal or exception, so every attempt ends by closing the
            // popup.
            OnClose();
        }

    }
}
