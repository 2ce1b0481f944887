/*
 * Popup page that deletes one feed comment. The constructor stores the comment, takes over its
 * ComentariosVM reference and clears that reference on the comment. Tapping delete flags the
 * comment as removed and posts it to the web API. A non-null reply removes the comment from the
 * view model's list and lowers the previous screen's comment count. A null reply or an exception
 * restores the flag and shows an error. The popup closes in every case.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.ViewModels.Feed;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrmPopOpcoesComentario : PopupPage
    {
        public FeedComentario IsComentario { get; set; }
        public ComentariosVM ComentariosVM { get; set; }

        /// <summary>
        /// Inicializar componentes da janela FrmPopOpcoesComentario
        /// </summary>
        public FrmPopOpcoesComentario(FeedComentario p_Comentario)
        {
            InitializeComponent();

            IsComentario    = p_Comentario;
            ComentariosVM   = IsComentario.ComentariosVM;
            // Clearing this means the comment object posted later carries no view model reference;
            // the page keeps its own copy in ComentariosVM.
            IsComentario.ComentariosVM = null;
        }

        public async void OnClose()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so the popup is dismissed
            // only through OnClose.
            return true;
        }

        private async void TapGestureApagarComentario_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The flag is set before posting because the comment itself is the request body;
                // both failure paths reset it to "Não".
                IsComentario.flRemovido = "Sim";
                FeedComentario requeststd = await JsonServices.PostAsyncSecure<FeedComentario>(AppSettings.WebApiUrl, "/np/eventos/api/FeedComentario/Post/", UsuarioServices.UsuarioApp.token_type, UsuarioServices.UsuarioApp.access_token, IsComentario);
                if (requeststd != null)
                { 
                    ComentariosVM.IsListComentarios.Remove(IsComentario);
                    // The count goes down by one only after a non-null server reply, so it stays
                    // in step with the list removal above.
                    ComentariosVM.IsTelaAnterior.nrComentarios -= 1;
                    DialogServices.MostrarToast("Comentário apagado", 1);
                }
                else
                {
                    IsComentario.flRemovido = "Não";
                    await DialogServices.MostrarMensagem("", "Ocorreu um problema ao remover este comentário, tente novamente mais tarde...");
                }
            }
            catch
            {
                IsComentario.flRemovido = "Não";
                await DialogServices.MostrarMensagem("", "Ocorreu um problema ao remover este comentário, tente novamente mais tarde...");
            }

            this.OnClose();
        }
    }
}
