/*
 * A feed comment with its author, text, dates and edit flag, plus an options command that opens a
 * popup only for comments written by the logged-in user.
 */
using System;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    public class FeedComentario
    {
        public int idFeedComentario { get; set; }
        public int idFeed { get; set; }
        public string dsEmailParticipante { get; set; }
        public string dsComentario { get; set; }
        public string flRemovido { get; set; }
        public DateTime? dtComentario { get; set; }
        public DateTime? dtUltimaAlteracao { get; set; }
        public string nmUsuario { get; set; }
        public string urlFotoParticipante { get; set; }
        public bool flEditado { get; set; }

        public ViewModels.Feed.ComentariosVM ComentariosVM { get; set; }


        public ICommand CmdAbrirOpcoes
        {
            get
            {
                return new Command(async () =>
                {
                    // Exact, case-sensitive string comparison of the two emails; when they differ,
                    // the tap does nothing.
                    if (dsEmailParticipante == Services.UsuarioServices.UsuarioApp.dsEmail)
                    {
                        await PopupNavigation.Instance.PushAsync(new Views.FrmPopOpcoesComentario(this), false);
                    }
                });
            }
        }


    }
}
