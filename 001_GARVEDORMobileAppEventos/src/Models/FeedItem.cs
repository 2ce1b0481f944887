/*
 * A feed post bound to a list cell. The like count, comment count and like color raise
 * PropertyChanged, so the cell refreshes after they change. Its commands open the photo in a photo
 * browser, toggle a like through the API, or push popups for the comments or likes of idFeed.
 * Every action catches exceptions with an empty handler, so a failure leaves the item as it was
 * and shows nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    [Preserve(AllMembers = true)]
    public class FeedItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));


        public int idFeed { get; set; }
        public int idEvento { get; set; }
        public string dsEmailParticipante { get; set; }
        public string nmParticipante { get; set; }
        public string urlFotoParticipante { get; set; }
        public bool flTemTexto { get; set; }
        public string dsPublicacao { get; set; }
        public string nmFoto { get; set; }
        public string urlFoto { get; set; }
        public bool flTemFoto { get; set; }
        public DateTime? dtPublicacao { get; set; }

        /// <summary>
        /// These setters raise PropertyChanged with explicit names instead of relying on
        /// CallerMemberName, and they notify even when the value is unchanged.
        /// </summary>
        private int _isnrCurtidas;
        public int nrCurtidas
        {
            get { return _isnrCurtidas; }
            set { 
                _isnrCurtidas = value;
                OnPropertyChanged("nrCurtidas");
            }
        }
        private Color _isCorCurtir;
        public Color IsCorCurtir 
        {  
            get { return _isCorCurtir; }
            set {
                _isCorCurtir = value;
                OnPropertyChanged("IsCorCurtir");
            }
        }
        /// <summary>
        /// Plain property without notification, and the like action does not change it; a tap
        /// changes only IsCorCurtir and nrCurtidas.
        /// </summary>
        public bool IsCurtiu { get; set; }

        private int _isnrComentarios = 0;
        public int nrComentarios
        {
            get { return _isnrComentarios; }
            set
            {
                _isnrComentarios = value;
                OnPropertyChanged("nrComentarios");
            }
        }

        public void ActionAbrirFoto()
        {
            try
            {
                Stormlion.PhotoBrowser.PhotoBrowser pb = new Stormlion.PhotoBrowser.PhotoBrowser();
                pb.Photos =
                    new System.Collections.Generic.List<Stormlion.PhotoBrowser.Photo>()
                {
                            new Stormlion.PhotoBrowser.Photo()
                {
                    URL = urlFoto,
                    Title = dsPublicacao

                }

                };
                // This causes an action button (share icon) to be displayed at the bottom left and the event that will be raised when it’s pressed. Omit to hide the action button.
                pb.ActionButtonPressed = (index) =>
                {
                };
                // Shows a one-photo browser, using the post text as the caption.
                pb.Show();
            }
            catch { }


        }

        /// <summary>
        /// Posts to FeedCurtida/Post/{idFeed} with no body, and the boolean reply picks the new
        /// state. A true reply sets #77abff and adds one like; a false reply sets #990000 and
        /// removes one. Example: with 5 likes, a false reply leaves 4.
        /// </summary>
        public async void ActionCurtiuPublicacao()
        {
            try
            {
                if (await Services.JsonServices.PostAsyncSecure<bool>(AppSettings.WebApiUrl, $"/np/eventos/api/FeedCurtida/Post/" + idFeed, Services.UsuarioServices.UsuarioApp.token_type, Services.UsuarioServices.UsuarioApp.access_token, null))
                {
                    IsCorCurtir = Color.FromHex("#77abff");
                    nrCurtidas += 1;
                }
                else
                {
                    IsCorCurtir = Color.FromHex("#990000");
                    nrCurtidas -= 1;
                }
            }
            catch { }
            
        }

        public async void ActionComentarPublicacao()
        {

            try
            {
                // Passes both the post id and this item to the comments popup, and animates the
                // push.
                await PopupNavigation.Instance.PushAsync(new Views.Feed.FrmPopComentarios(idFeed, this), true);
            }
            catch { }

        }
        public async void ActionCurtidasPublicacao()
        {

            try
            {
                await PopupNavigation.Instance.PushAsync(new Views.Feed.FrmPopCurtidas(idFeed), true);
            }
            catch { }

        }
        public ICommand CmdAbrirFoto
        {
            get
            {
                return new Command(ActionAbrirFoto);
            }
        }
        public ICommand CmdCurtidasPublicacao
        {
            get
            {
                return new Command(ActionCurtidasPublicacao);
            }
        }

        public ICommand CmdCurtiuPublicacao
        {
            get
            {
                return new Command(ActionCurtiuPublicacao);
            }
        }

        public ICommand CmdComentarPublicacao
        {
            get
            {
                return new Command(ActionComentarPublicacao);
            }
        }
    }
}
