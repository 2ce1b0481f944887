/*
 * Loads the notes of one material through IAnotacoesService and lets the user add a blank note at
 * the top. GetAnotacoesAsync returns a new collection and does not set ItensAnotacoes. The caller
 * has to assign that result before ActionNovaAnotacao runs, because that method reads
 * ItensAnotacoes. Every note, loaded or new, gets a reference back to this view model and the
 * material name.
 */
using GARVEDOR.MobileApp.Eventos.Interfaces;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    public class AnotacoesViewModel : BaseViewModel
    {
        private readonly IAnotacoesService AnotacoesService;

        private string IsnmMaterial { get; set; }
        private int IsidMaterial { get; set; }

        private ObservableCollection<AnotacaoMaterial> _itensAnotacoes;
        public ObservableCollection<AnotacaoMaterial> ItensAnotacoes
        {
            get { return _itensAnotacoes; }
            set
            {
                _itensAnotacoes = value;
                OnPropertyChanged("ItensAnotacoes");
            }
        }

        public AnotacoesViewModel(int p_idMaterial, string p_NomeMaterial)
        {
            AnotacoesService = DependencyService.Get<IAnotacoesService>();

            IsidMaterial = p_idMaterial;
            IsnmMaterial = p_NomeMaterial;
            IsTitle = "Anotaçoes do Material";
        }

        /// <summary>
        /// When Inicializou is true, the busy check is skipped and IsBusy stays set afterwards.
        /// When it is false, a call made while busy returns an empty collection at once, and IsBusy
        /// is cleared in finally.
        /// </summary>
        public async Task<ObservableCollection<AnotacaoMaterial>> GetAnotacoesAsync(bool Inicializou)
        {
            if (!Inicializou && IsBusy)
            {
                return new ObservableCollection<AnotacaoMaterial>();
            }

            IsBusy = true;

            try
            {
                var Response = new ObservableCollection<AnotacaoMaterial>(await AnotacoesService.GetAnotacoesAsync(IsidMaterial));

                foreach(var Li in Response)
                {
                    // Each loaded note is given this view model and the material name. The service
                    // result does not carry the name.
                    Li.IsTela = this;
                    Li.nmMaterial = IsnmMaterial;
                }

                return Response;
            }
            catch
            {
                // Any failure from the service shows the connection error dialog and returns an
                // empty collection instead of throwing.
                await DialogServices.MostrarErroConexao();
                return new ObservableCollection<AnotacaoMaterial>();
            }
            finally
            {
                if (!Inicializou)
                {
                    IsBusy = false;
                }
            }
        }

        public void ActionNovaAnotacao()
        {
            List<AnotacaoMaterial> lista = new List<AnotacaoMaterial>();

            // Id 0 and an empty text mark a note that has not been saved yet.
            AnotacaoMaterial IsModel = new AnotacaoMaterial
            {
                idMaterial = IsidMaterial,
                idAnotacaoMaterial = 0,
                dsAnotacao = "",
                flRemovido = "Não",
                IsTela = this,
                nmMaterial = IsnmMaterial
            };

            // The new note is added first, so it appears at the top, ahead of the existing notes
            // in their current order.
            lista.Add(IsModel);

            foreach (AnotacaoMaterial Li in ItensAnotacoes)
            {
                lista.Add(Li);
            }

            // Assigning a new collection goes through the setter, which raises the change for
            // ItensAnotacoes.
            ItensAnotacoes = new ObservableCollection<AnotacaoMaterial>(lista);
        }

        #region Comandos

        public ICommand CmdNovaAnotacao => new Command(ActionNovaAnotacao);

        #endregion
    }
}
