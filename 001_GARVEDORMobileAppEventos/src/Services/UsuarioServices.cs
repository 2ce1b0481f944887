/*
 * Keeps the signed-in user in the static UsuarioApp and stores it as JSON under the "Usuario" key
 * of Application.Current.Properties. CarregaUsuario reads that key back. SalvarUsuario replaces
 * all stored properties with the given user. DeslogarUsuario resets to a blank user, saves it and
 * shows the login tabs.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using GARVEDOR.MobileApp.Eventos.Views;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    [Preserve(AllMembers = true)]
    public static class UsuarioServices
    {
        // Aqui contém os Serviços do Usuário
        #region objeto Retentor Login

        public static Usuario UsuarioApp { get; set; } = new Usuario();
        #endregion


        // Abrir o Usuario
        public static void CarregaUsuario()
        {
            if (Application.Current.Properties.ContainsKey("Usuario"))
            {
                UsuarioApp = JsonServices.DeserializeFromJson<Usuario>(Application.Current.Properties["Usuario"].ToString());
            }
            else
            {
                // When nothing is stored, the current object is kept and only flLogado is cleared.
                UsuarioApp.flLogado = false;
            }
        }
        public static void SalvarUsuario(Usuario p_User)
        {
            // Clear removes every other stored property too, so "Usuario" is the only key left
            // after a save.
            Application.Current.Properties.Clear();
            Application.Current.Properties.Add("Usuario", JsonServices.SerializeToJson(p_User));
            // The save is not awaited, so the method returns before the write finishes.
            Application.Current.SavePropertiesAsync();
            UsuarioApp = p_User;
        }


        // Deslogar Usuário
        public static void DeslogarUsuario()
        {
            Application.Current.Properties.Clear();
            Application.Current.SavePropertiesAsync();
            UsuarioApp = new Usuario();
            // A blank user is saved rather than left absent, so a later CarregaUsuario finds the
            // key and loads that blank user instead of taking its else branch.
            SalvarUsuario(UsuarioApp);
            /* Retornando ao Login */
            Xamarin.Forms.Application.Current.MainPage = new GARVEDOR.MobileApp.Eventos.Views.TabbedLoginView();
        }


    }



}
