/*
 * Schedules a follow-up contact for one participant. The constructor keeps the participant and
 * marks the view model busy. OnAppearing then copies the participant into the view model, starts a
 * contact record dated now and fills the module picker with module names. Picking a name writes
 * that module's IdModulo into the record.
 */
using System;
using System.Linq;
using GARVEDOR.MobileApp.Eventos.Models.Consultor;
using GARVEDOR.MobileApp.Eventos.ViewModels.Consultor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views.Consultor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendarContatoView : ContentPage
    {

        ParticipanteDados p_Participante { get; set; }
        public AgendarContatoViewModel ViewModel { get; set; }

        public AgendarContatoView
            (ParticipanteDados p_ParticipanteEvento)
        {
            InitializeComponent();
            RepeaterEventos.ItemTemplate = CriarTemplateModulo();
            RepeaterProdutos.ItemTemplate = new DataTemplate(Template);

            BindingContext = ViewModel = new AgendarContatoViewModel();

            // Stays busy until OnAppearing has filled the page.
            ViewModel.IsBusy = true;

            p_Participante = p_ParticipanteEvento;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                ViewModel.IsParticipante = p_Participante;

                // A new record is built on every appearance, so coming back to the page discards
                // earlier edits to it.
                ViewModel.IsAcompanhamentoContato = new AcompanhamentoContatoDados()
                {
                    idParticipante = ViewModel.IsParticipante.idParticipante,
                    dtRetorno = DateTime.Now
                };

                // OnAppearing can run again, so clearing first avoids duplicate names.
                PickerModulos.Items.Clear();
                foreach (Modulo modulo in ViewModel.IsParticipante.lstModulosConsultor)
                {
                    PickerModulos.Items.Add(modulo.nmModulo);
                }

                // This raises SelectedIndexChanged, which sets IdModulo for the first module.
                PickerModulos.SelectedIndex = 0;

                ViewModel.IsBusy = false;
            }
            catch
            {
                // Any failure during setup, such as a null participant, leaves the page.
                await AppSettings.Navigator.Navigation.PopAsync();
            }
            finally
            {
                ViewModel.IsBusy = false;
            }
        }

        private void PickerModulos_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The module is found by name, so if two modules share a name, the first one in the
            // list wins.
            ViewModel.IsAcompanhamentoContato.IdModulo = ViewModel.IsParticipante.lstModulosConsultor.Where(x => x.nmModulo == PickerModulos.SelectedItem.ToString()).ToList().FirstOrDefault().IdModulo;
        }
    }
}
