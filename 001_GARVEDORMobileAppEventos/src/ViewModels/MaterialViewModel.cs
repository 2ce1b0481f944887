/*
 * Backs a material screen: it keeps the material's id and uses the passed title as the page title,
 * and its command opens the new-note popup for that material.
 */
using System;
using System.Windows.Input;
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    [Preserve(AllMembers = true)]
    public class MaterialViewModel : BaseViewModel
    {
        #region construtor
        public MaterialViewModel(string p_titulo, int p_idMaterial)
        {
            idMaterial = p_idMaterial;
            IsTitle = p_titulo;
        }

        public int idMaterial { get; set; }

        #endregion

        #region Ações
        public async void ActionNovaAnotacao()
        {
            // The popup receives idMaterial, so the note it creates is tied to this material; true
            // animates the push.
            await PopupNavigation.Instance.PushAsync(new NovaAnotacaoView(idMaterial), true);
        }
        #endregion

        #region Comandos
        public ICommand CmdNovaAnotacao
        {
            get
            {
                return new Command(ActionNovaAnotacao);
            }
        }
        #endregion
    }
}
