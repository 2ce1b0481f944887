using GARVEDOR.MobileApp.Eventos.Extensions;
using GARVEDOR.MobileApp.Eventos.Model;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.ViewModels.Consultor;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views.Consultor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendarContatoView : ContentPage
    {
        public AgendarContatoView()
        {
            // Builds the XAML tree and assigns PickerModulos; bindings resolve only against a
            // BindingContext exposing IsParticipante and IsAcompanhamentoContato.
            InitializeComponent();
        }

        /// <summary>
        /// Named in the XAML SelectedIndexChanged attribute, so renaming requires editing both.
        /// </summary>
        private void PickerModulos_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
