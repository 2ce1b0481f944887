/*
 * Backs the screen for writing a feed post. The text goes into IsDadosFeed, and an optional photo
 * from the camera or the library is read into IsFoto as bytes with a file name and shown through
 * IsFotoPreview. ActionPostarNoFeed sends both in one upload, shows progress and result popups,
 * and on success runs the RefreshFeed command of the FeedVM given to the constructor. IsPublicando
 * keeps a second publish from starting while one is running.
 */
namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Models;
    using Plugin.Media.Abstractions;
    using Rg.Plugins.Popup.Services;
    using Services;
    using Views;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using GARVEDOR.MobileApp.Eventos.Feed;

    /// <summary>
    /// Publicar vm.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PublicarVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Request sent to the feed API; the post text is read from its dsPublicacao, and nmFoto is
        /// copied in from IsFoto just before sending.
        /// </summary>
        FeedDadosRequest isDadosFeed;

        /// <summary>
        /// The is dados feed.
        /// </summary>
        public FeedDadosRequest IsDadosFeed
        {
            get
            {
                return isDadosFeed;
            }
            set
            {
                isDadosFeed = value;
                OnPropertyChanged("IsDadosFeed");
            }
        }

        ImageSource isFotoPreview;

        /// <summary>
        /// The is foto preview.
        /// </summary>
        public ImageSource IsFotoPreview
        {
            get
            {
                return isFotoPreview;
            }
            set
            {
                isFotoPreview = value;
                OnPropertyChanged("IsFotoPreview");
            }
        }

        bool isVisibleFotoPreview;

        /// <summary>
        /// The is visible foto preview.
        /// </summary>
        public bool IsVisibleFotoPreview
        {
            get
            {
                return isVisibleFotoPreview;
            }
            set
            {
                isVisibleFotoPreview = value;
                OnPropertyChanged("IsVisibleFotoPreview");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is publicando.
        /// </summary>
        /// <value><c>true</c> if this instance is publicando; otherwise, <c>false</c>.</value>
        public bool IsPublicando { get; set; }

        /// <summary>
        /// The is foto.
        /// </summary>
        Arquivo isFoto;

        /// <summary>
        /// Gets or sets the is foto.
        /// </summary>
        /// <value>The is foto.</value>
        public Arquivo IsFoto
        {
            get
            {
                return isFoto;
            }
            set
            {
                isFoto = value;
                OnPropertyChanged("IsFoto");
            }
        }

        /// <summary>
        /// Feed whose refresh command runs after a successful publish.
        /// </summary>
        private readonly FeedVM IsFeedVM;
        /// <summary>
        /// Initializes a new instance of the <see cref="T:NP.MobileApp.Eventos.ViewModels.PublicarVM"/> class.
        /// </summary>
        public PublicarVM(FeedVM p_FeedVM)
        {
            IsFeedVM = p_FeedVM;
            // A null ArrayDocumento with a null NomeDocumento means no photo, and a post then goes
            // out without file bytes.
            IsFoto = new Arquivo
            {
                ArrayDocumento = null
            };
            // The event id and e-mail are taken from UsuarioServices once, when the view model is
            // built.
            IsDadosFeed = new FeedDadosRequest
            {
                            idFeed = 0,
                            idEvento = UsuarioServices.UsuarioApp.idEventoSelecionado,
                            dsEmailParticipante = UsuarioServices.UsuarioApp.dsEmail
            };
        }

        /// <summary>
        /// Occurs when property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Gets the action tirar foto.
        /// </summary>
        /// <value>The action tirar foto.</value>
        public ICommand CmdTirarFoto => new Command(ActionTirarFoto);

        /// <summary>
        /// Gets the action choose foto library.
        /// </summary>
        /// <value>The action choose foto library.</value>
        public ICommand CmdSelecionarFoto => new Command(ActionSelecionarFoto);

        /// <summary>
        /// The action tirar foto.
        /// </summary>
        public async void ActionTirarFoto()
        {
            try
            {
                var camera = new CameraServices();
                MediaFile foto = await camera.TirarFoto();

                // A null MediaFile leaves the current photo and preview as they were.
                if (foto != null)
                {
                    IsFoto.NomeDocumento = System.IO.Path.GetFileName(foto.Path);
                    // The stream is copied into memory before the MediaFile is disposed, so the
                    // bytes and the preview no longer depend on the file.
                    var memoryStream = new MemoryStream();
                    {
                        foto.GetStream().CopyTo(memoryStream);
                        foto.Dispose();
                    }
                    IsFoto.ArrayDocumento = memoryStream.ToArray();
                    // The preview factory builds a fresh MemoryStream over a new copy of the bytes
                    // each time it is called, so the image can be loaded more than once even after
                    // a stream has been read to the end.
                    IsFotoPreview = ImageSource.FromStream(() => new MemoryStream(memoryStream.ToArray()));
                    IsVisibleFotoPreview = true;
                }
            }
            catch
            {
                // A photo that could not be read is not half kept.
                IsFoto.NomeDocumento = null;
                await DialogServices.MostrarMensagem("", "Não foi possível carregar a foto, tente novamente mais tarde...");
            }
        }

        /// <summary>
        /// The action selecionar foto.
        /// </summary>
        public async void ActionSelecionarFoto()
        {
            try
            {
                var upload = new ArchiveUploadServices();
                // Same path as ActionTirarFoto, with the photo picked through
                // ArchiveUploadServices.
                MediaFile foto = await upload.EfetuarUploadFoto();
                if (foto != null)
                {
                    IsFoto.NomeDocumento = System.IO.Path.GetFileName(foto.Path);
                    var memoryStream = new MemoryStream();
                    {
                        foto.GetStream().CopyTo(memoryStream);
                        foto.Dispose();
                    }
                    IsFoto.ArrayDocumento = memoryStream.ToArray();
                    IsFotoPreview = ImageSource.FromStream(() => new MemoryStream(memoryStream.ToArray()));
                    IsVisibleFotoPreview = true;
                }
            }
            catch
            {
                // Clearing the name makes the publish check treat this as no photo.
                IsFoto.NomeDocumento = null;
                await DialogServices.MostrarMensagem("", "Não foi possível carregar a foto, tente novamente mais tarde...");
            }
        }

        /// <summary>
        /// Adds the byte to array.
        /// </summary>
        /// <returns>The byte to array.</returns>
        /// <param name="bArray">B array.</param>
        /// <param name="newByte">New byte.</param>
        public byte[] addByteToArray(byte[] bArray, byte newByte)
        {
            // Returns a new array one longer, with newByte at index 0 and the input shifted one
            // place right; the input is not changed. Example: {5, 6} with 9 gives {9, 5, 6}. A
            // null bArray throws.
            byte[] newArray = new byte[bArray.Length + 1];
            bArray.CopyTo(newArray, 1);
            newArray[0] = newByte;
            return newArray;
        }

        /// <summary>
        /// Gets the action postar no feed.
        /// </summary>
        /// <value>The action postar no feed.</value>
        public ICommand CmdPublicar => new Command(ActionPostarNoFeed);

        /// <summary>
        /// The action postar no feed.
        /// </summary>
        public async void ActionPostarNoFeed()
        {
            // IsPublicando is a plain property with no change notification. It is set before the
            // first await below, so a second tap while the popup shows returns at once.
            if (IsPublicando == false)
            {
                try
                {
                    // A post needs text or a photo name; with neither, the user is told and
                    // nothing is sent.
                    if (IsDadosFeed.dsPublicacao != null || IsFoto.NomeDocumento != null)
                    {
                        IsPublicando = true;
                        await PopupNavigation.Instance.PushAsync(new FrmPublicando(), false);
                        // Only the file name travels in the request object; the bytes, possibly
                        // null, go as the separate file argument.
                        IsDadosFeed.nmFoto = IsFoto.NomeDocumento;
                        bool IsPostFeedResponse = await JsonServices.PostAsyncSecureArquivo<bool>(AppSettings.WebApiUrl, "/np/eventos/api/feed/", UsuarioServices.UsuarioApp.token_type, UsuarioServices.UsuarioApp.access_token, IsDadosFeed, IsFoto.ArrayDocumento);
                        // The progress popup stays up one more second after the response before
                        // the result is shown.
                        await Task.Delay(1000);
                        if (IsPostFeedResponse)
                        {
                            // Success closes the progress popup and shows the confirmation popup
                            // for two seconds. It then pops twice, the confirmation and one more
                            // popup page beneath it, before clearing the flag and reloading the
                            // feed.
                            await PopupNavigation.Instance.PopAsync(true);
                            await PopupNavigation.Instance.PushAsync(new FrmPublicouOK(), false);
                            await Task.Delay(2000);
                            await PopupNavigation.Instance.PopAsync(true);
                            await PopupNavigation.Instance.PopAsync(true);
                            IsPublicando = false;
                            IsFeedVM.RefreshFeed.Execute(null);
                        }
                        else
                        {
                            // On a false response the flag is cleared first, so the user can retry
                            // after the message, and the progress popup is then closed.
                            IsPublicando = false;
                            await DialogServices.MostrarMensagem("", "Não foi possível publicar, tente novamente mais tarde!");
                            await PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                    else
                    {
                        IsPublicando = false;
                        await DialogServices.MostrarMensagem("", "Para fazer uma postagem você precisa escrever algo ou publicar uma foto.");
                    }
                }
                catch
                {
                    // An exception after the push also closes one popup page, normally the
                    // progress popup, and clears the flag so publishing can be tried again.
                    IsPublicando = false;
                    await DialogServices.MostrarMensagem("", "Não foi possível efetuar o post, tente novamente mais tarde...");
                    await PopupNavigation.Instance.PopAsync(true);
                }
            }
        }
    }
}
