/*
 * Loads the likes of one feed post for the current event into IsListCurtidas. If the load fails,
 * the page is closed.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using static GARVEDOR.MobileApp.Eventos.Services.UsuarioServices;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels.Feed
{
    [Preserve(AllMembers = true)]
    public class CurtidasVM : BaseViewModel
    {
        //instancia a api
        readonly IFeedService FeedService;

        public CurtidasVM(int p_idFeed)
        {
            FeedService = DependencyService.Get<IFeedService>();
            idFeed = p_idFeed;
            // Not awaited, so the constructor returns before the likes arrive.
            CarregaCurtidas();
        }

        int idFeed { get; set; }

        List<FeedCurtida> _isListCurtidas;
        public List<FeedCurtida> IsListCurtidas { get { return _isListCurtidas; } set { _isListCurtidas = value; OnPropertyChanged("IsListCurtidas"); } }

        public async void CarregaCurtidas()
        {
            try
            {
                IsListCurtidas = await FeedService.GetCurtidasAsync(UsuarioApp.idEventoSelecionado, idFeed);
            }
            catch
            {
                // Any failure pops the current page instead of showing a message, so the user goes
                // back to the previous screen.
                await AppSettings.Navigator.Navigation.PopAsync();
            }
        }
    }
}
