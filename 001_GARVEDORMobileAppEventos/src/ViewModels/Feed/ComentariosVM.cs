/*
 * Shows the comments on one feed post and lets the user add a new one. The constructor stores the
 * post id and the FeedItem of the previous screen, then starts loading the comments. A posted
 * comment is appended to the list and raises the previous screen's comment count. Each loaded or
 * posted comment gets a reference back to this view model.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using static GARVEDOR.MobileApp.Eventos.Services.UsuarioServices;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels.Feed
{
    [Preserve(AllMembers = true)]
    public class ComentariosVM : BaseViewModel
    {
        //instancia a api
        readonly IFeedService FeedService;

        /// <summary>
        /// p_TelaAnterior is kept so that posting a comment can update the count shown on the
        /// screen the user came from.
        /// </summary>
        public ComentariosVM(int p_idFeed, FeedItem p_TelaAnterior)
        {
            FeedService = DependencyService.Get<IFeedService>();
            idFeed = p_idFeed;
            IsTelaAnterior = p_TelaAnterior;
            // This is async void and not awaited, so the constructor returns before the comments
            // arrive.
            CarregaComentarios();
        }

        int idFeed { get; set; }

        string _isComentario;
        public string IsComentario { get { return _isComentario; } set { _isComentario = value; OnPropertyChanged("IsComentario"); } }
        ObservableCollection<FeedComentario> _isListComentarios;
        public ObservableCollection<FeedComentario> IsListComentarios { get { return _isListComentarios; } set { _isListComentarios = value; OnPropertyChanged("IsListComentarios"); } }

        FeedItem _isTelaAnterior;
        public FeedItem IsTelaAnterior { get { return _isTelaAnterior; } set { _isTelaAnterior = value; OnPropertyChanged("IsTelaAnterior"); } }

        /// <summary>
        /// Replaces the whole collection and links each comment back to this view model; on failure
        /// the list keeps its earlier value, or starts empty, and the user is told.
        /// </summary>
        public async void CarregaComentarios()
        {
            try
            {
                var list = await FeedService.GetComentariosAsync(UsuarioApp.idEventoSelecionado, idFeed);
                IsListComentarios = new ObservableCollection<FeedComentario>(list);

                foreach (var i in IsListComentarios)
                {
                    i.ComentariosVM = this;
                }
            }
            catch
            {
                IsListComentarios = IsListComentarios ?? new ObservableCollection<FeedComentario>();
                await DialogServices.MostrarErroConexao();
            }
        }

        public async void ActionPostarComentario()
        {
            try
            {
                // Null or empty text is skipped with no call to the service. Text made only of
                // spaces is still posted.
                if (IsComentario != null && IsComentario != "")
                {
                    var m = new FeedComentario
                    {
                        idFeed = idFeed,
                        dsComentario = IsComentario,
                        flRemovido = "Não"
                    };

                    var retorno = await FeedService.PostComentarioAsync(UsuarioApp.idEventoSelecionado, m);

                    // Only a non-null reply with flEditado false is added. Any other reply keeps
                    // the typed text and leaves the list and the count unchanged.
                    if (retorno != null && !retorno.flEditado)
                    {
                        IsComentario = "";
                        IsListComentarios.Add(retorno);
                        retorno.ComentariosVM = this;
                        // Raises the count on the previous screen's item, for example from 4 to 5,
                        // without reloading that screen.
                        IsTelaAnterior.nrComentarios = IsTelaAnterior.nrComentarios + 1;
                    }
                }
            }
            catch
            {

            }
        }

        #region COMMANDOS

        /// <summary>
        /// Each read builds a new Command around ActionPostarComentario.
        /// </summary>
        public ICommand CmdPostarComentario => new Command(ActionPostarComentario);

        #endregion
    }
}
