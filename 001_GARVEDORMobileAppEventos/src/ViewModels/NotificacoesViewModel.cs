/*
 * Loads the notifications of the selected event and drives three visibility flags for the screen:
 * a spinner, the list and an empty-list label. Unlike the other view models shown, it implements
 * INotifyPropertyChanged itself instead of deriving from BaseViewModel. Loading starts from the
 * constructor and again from RefreshCommand, and each run resets the flags before requesting.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    [Preserve(AllMembers = true)]
    public class NotificacoesViewModel : INotifyPropertyChanged
    {
        private readonly INotificacoesService NotificacoesService;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is passed. The setters
        /// here pass their names explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        bool isLabelNullVisible;
        public bool IsLabelNullVisible
        {
            get { return isLabelNullVisible; }
            set
            {
                isLabelNullVisible = value;
                OnPropertyChanged("IsLabelNullVisible");
            }
        }

        bool isListVisible;
        public bool IsListVisible
        {
            get { return isListVisible; }
            set
            {
                isListVisible = value;
                OnPropertyChanged("IsListVisible");
            }
        }

        bool isCarregando;
        public bool IsCarregando
        {
            get { return isCarregando; }
            set
            {
                isCarregando = value;
                OnPropertyChanged("IsCarregando");
            }
        }

        private List<Notificacao> isNotificacaoItems;
        public List<Notificacao> IsNotificacaoItems
        {
            get
            {
                return isNotificacaoItems;
            }
            set
            {
                isNotificacaoItems = value;
                OnPropertyChanged("IsNotificacaoItems");
            }
        }

        public NotificacoesViewModel() 
        {
            NotificacoesService = DependencyService.Get<INotificacoesService>();

            // CarregaNotificacoes is async void, so the constructor returns before the
            // notifications arrive.
            CarregaNotificacoes();
        }


        /// <summary>
        /// First hides the list and the empty label and shows the spinner. An empty result then
        /// shows the empty label, and a non-empty result shows the list; the spinner stops on
        /// every path.
        /// </summary>
        private async void CarregaNotificacoes() 
        {
            IsListVisible = false;
            IsLabelNullVisible = false;
            IsCarregando = true;
            try
            {
                // The request uses the event id stored on UsuarioServices.UsuarioApp.
                IsNotificacaoItems = await NotificacoesService.GetNotificacoesAsync(UsuarioServices.UsuarioApp.idEventoSelecionado);

                // A null answer leaves both the list and the empty label hidden, so only a blank
                // area remains once the spinner stops.
                if (IsNotificacaoItems != null) 
                {
                    if (IsNotificacaoItems.Count() == 0)
                    {
                        IsCarregando = false;
                        IsLabelNullVisible = true;
                        return;
                    }
                    else 
                    {
                        IsCarregando = false;
                        IsListVisible = true;
                    }
                }                
            }
            catch 
            {
                // Any failure shows the connection error dialog, and the list stays hidden.
                await DialogServices.MostrarErroConexao();
            }
            finally
            {
                IsCarregando = false;
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                // Each access builds a new Command that reruns the whole load, flags included.
                return new Command(() =>
                {
                    this.CarregaNotificacoes();
                });
            }
        }
    }
}
