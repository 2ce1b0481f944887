/*
 * A single chat message whose setters go through the MvvmHelpers ObservableObject base, so bound
 * cells update when a field is assigned. SetProperty stores the value and raises PropertyChanged
 * only when the new value differs from the current one.
 */
using System;
using System.Windows.Input;
using MvvmHelpers;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    [Preserve(AllMembers = true)]
    public class FeedChatMensagem: ObservableObject
    {
        private int _idFeedAmizadeChatAmizade;
        private string _dsEmailEnvio;
        private string _dsMensagem;
        private DateTime _dtEnvio;
        private bool _isTextIn;
        public int idFeedAmizadeChatAmizade
        {
            get => _idFeedAmizadeChatAmizade;
            set => SetProperty(ref _idFeedAmizadeChatAmizade, value);
        }
        public string dsEmailEnvio
        {
            get => _dsEmailEnvio;
            set => SetProperty(ref _dsEmailEnvio, value);
        }
        public string dsMensagem
        {
            get => _dsMensagem;
            set => SetProperty(ref _dsMensagem, value);
        }
        public DateTime dtEnvio
        {
            get => _dtEnvio;
            set => SetProperty(ref _dtEnvio, value);
        }

        /// <summary>
        /// Converts dtEnvio to local time and formats it with the current culture. ToLocalTime
        /// treats a value whose Kind is Unspecified as UTC and leaves a Local value unchanged.
        /// </summary>
        public string TimeDisplay
        {
            get { return dtEnvio.ToLocalTime().ToString(); }
        }

        public bool IsTextIn
        {
            get { return _isTextIn; }
            set => SetProperty(ref _isTextIn, value);
        }

        public ICommand ShowAlertCommand
        {
            get
            {
                // Creates a new Command on each read; it opens the message options popup for this
                // message without animation.
                return new Command(async () =>
                {
                    await PopupNavigation.Instance.PushAsync(new Views.FrmPopOpcoesMensagem(this), false);
                });
            }
        }

    }
}
