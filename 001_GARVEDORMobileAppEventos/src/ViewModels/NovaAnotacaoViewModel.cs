/*
 * Drives the new-note popup for one material. The constructor resolves IAnotacoesService and
 * builds an AnotacaoMaterial with id 0, empty text and flRemovido "Não". Saving posts that object
 * and then closes the popup.
 */
using System;
using System.Windows.Input;
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    public class NovaAnotacaoViewModel : BaseViewModel
    {
        #region Instâncias Interfaces
        readonly IAnotacoesService AnotacoesService;
        #endregion

        #region Variaveis
        private AnotacaoMaterial _isAnotacao;
        #endregion

        #region Propriedades XAML
        public AnotacaoMaterial IsAnotacao
        {
            get
            {
                return _isAnotacao;
            }
            set
            {
                _isAnotacao = value;
                OnPropertyChanged("IsAnotacao");

            }
        }
        #endregion

        #region Ações
        public async void ActionSalvarAnotacao()
        {
            try
            {
                // IsAnotacao is sent as it stands when the command runs, including any text placed
                // in dsAnotacao since construction.
                await AnotacoesService.PostAnotacaoAsync(IsAnotacao);
            }
            catch(Exception ex)
            {
                await DialogServices.MostrarMensagem("", "Ocorreu Um Problema Ao Salvar Sua Anotação, Tente Novamente Mais Tarde...");
            }
            finally
            {
                // Because it runs in finally, the pop closes the popup whether the post succeeded
                // or the error message was shown.
                await PopupNavigation.Instance.PopAsync(true);
            }
        }
        #endregion

        #region método construtor
        public NovaAnotacaoViewModel(int idMaterial)
        {
            AnotacoesService = DependencyService.Get<IAnotacoesService>();
            IsAnotacao =new AnotacaoMaterial
            {
                idMaterial = idMaterial,
                idAnotacaoMaterial = 0,
                dsAnotacao = "",
                flRemovido = "Não"
            };
        }
        #endregion

        #region Comandos
        
            /// <summary>
            /// Each read returns a new Command wrapping ActionSalvarAnotacao.
            /// </summary>
            public ICommand CmdSalvarAnotacao
        {
            get
            {
                return new Command(ActionSalvarAnotacao);
            }
        }
        #endregion
    }
}
