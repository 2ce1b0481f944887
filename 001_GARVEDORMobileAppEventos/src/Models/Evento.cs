/*
 * Holds event data and the action run when an event in a list is tapped. For a logged-in user on
 * the "meuseventos" screen, the event becomes the selected one: it is stored on the shared user
 * object and saved, and the app's root page is replaced by a new navigation stack that starts at
 * the logged-in home view. In every other case, the event's site link, if present, opens modally
 * over one of two pages chosen by screen type.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    [Preserve(AllMembers = true)]
    public class Evento
    {
        public int idEvento { get; set; }
        public string nmEvento { get; set; }
        public string dsEvento { get; set; }
        public string urlLogo { get; set; }
        public string lnkSite { get; set; }
        public DateTime dtInicio { get; set; }
        public DateTime dtFim { get; set; }
        public string dsLocal { get; set; }

        /// <summary>
        /// Host pages for the modal browser: TabbedPageEventos is used on the "imperdiveis" screen
        /// and TabbedPageLogin on every other screen, so the matching page must be set before
        /// ActionAbrirEvento runs there.
        /// </summary>
        public TabbedPage TabbedPageLogin { get; set; }
        public ContentPage TabbedPageEventos { get; set; }

        public async void ActionAbrirEvento(Evento p_Evento, ViewModels.EventosViewModel p_EventosVM)
        {
            if (Services.UsuarioServices.UsuarioApp.flLogado && p_EventosVM.IstpTela == "meuseventos")
            {
                var usuario = Services.UsuarioServices.UsuarioApp;

                usuario.idEventoSelecionado = p_Evento.idEvento;
                usuario.nmEvento = p_Evento.nmEvento;
                usuario.dtInicioEvento = p_Evento.dtInicio;
                usuario.dtFimEvento = p_Evento.dtFim;

                Services.UsuarioServices.SalvarUsuario(usuario);

                // AppSettings.Navigator is reassigned before MainPage is set, so later pushes
                // through it go to the new stack; the old stack is discarded with the old root
                // page.
                AppSettings.Navigator = new NavigationPage(new Views.HomeLogadoView())
                {
                    BarBackgroundColor = Color.FromHex("#550000"),
                    BarTextColor = Color.White
                };
                Application.Current.MainPage = AppSettings.Navigator;
            }
            else
            {
                if (string.IsNullOrEmpty(p_Evento.lnkSite))
                {
                    await Services.DialogServices.MostrarMensagem("", "Em breve vamos adicionar novas informaçoes sobre este Evento.");
                }
                else
                {
                    if (p_EventosVM.IstpTela == "imperdiveis")
                    {
                        await TabbedPageEventos.Navigation.PushModalAsync(new Views.NavegadorView("Evento", p_Evento.lnkSite));
                    }
                    else
                    {
                        await TabbedPageLogin.Navigation.PushModalAsync(new Views.NavegadorView("Evento", p_Evento.lnkSite));
                    }

                    
                }

                
                // Cleared only on this branch, after the dialog or the browser push completes; the
                // logged-in path leaves AbriuEvento unchanged.
                p_EventosVM.AbriuEvento = false;
            }
        }
    }
}
