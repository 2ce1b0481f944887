/*
 * Shows a popup with two actions on one chat message: deleting it through an authenticated POST to
 * the web API, or copying its text to the clipboard. Each action closes the popup when done, and
 * the back button is blocked, so these taps or OnClose are the ways to dismiss it.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Models = GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;

namespace GARVEDOR.MobileApp.Eventos.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class FrmPopOpcoesMensagem : PopupPage
  {
    public Models.FeedChatMensagem IsMensagem { get; set; }


    public FrmPopOpcoesMensagem(Models.FeedChatMensagem p_Mensagem)
    {
      InitializeComponent();

      this.IsMensagem = p_Mensagem;
    }

    public async void OnClose()
    {
      await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
    }

    //impoedir q seja fechado o pop, so quando clicar no botao 
    protected override bool OnBackButtonPressed()
    {
      // Returning true consumes the back press, so the popup stays open.
      return true;
    }

    private async void TapGestureApagarMensagem_Tapped(Object sender, EventArgs e)
    {
      try
      {
        // The message id is appended to the route, no body is sent, and true means the server
        // deleted it.
        if (await JsonServices.PostAsyncSecure<bool>(AppSettings.WebApiUrl, "/np/eventos/api/"+"feedChat/PostExcluirMensagem/" + this.IsMensagem.idFeedAmizadeChatAmizade, UsuarioServices.UsuarioApp.token_type, UsuarioServices.UsuarioApp.access_token, null))
        {
          // The text is replaced in place, not removed.
          this.IsMensagem.dsMensagem = "Mensagem apagada...";
          DialogServices.MostrarToast("Mensagem apagada", 1);
        }
        else
          await DialogServices.MostrarMensagem("", "Não foi possível apagar esta mensagem, tente novamente mais tarde...");
      }
      catch
      {
        // Any exception gets the same message as a false result.
        await DialogServices.MostrarMensagem("", "Não foi possível apagar esta mensagem, tente novamente mais tarde...");
      }

      // Runs after either outcome, once any error dialog has been awaited.
      this.OnClose();
    }

    private async void TapGestureCopiarMensagem_Tapped(Object sender, EventArgs e)
    {
      await Clipboard.SetTextAsync(this.IsMensagem.dsMensagem);
      DialogServices.MostrarToast("Mensagem copiada", 1);
      this.OnClose();
    }
  }
}
