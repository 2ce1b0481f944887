/*
 * Holds the user's credentials, OAuth token and selected event as plain properties with no logic;
 * Preserve(AllMembers) stops the linker from removing any of them, so the JSON saved on the device
 * can still fill them.
 */
using System;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    /// <summary>
    /// The app's user, saved on the device as JSON. expires_in holds the token's absolute expiry
    /// time, not a duration.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Usuario
    {
        public string dsEmail { get; set; }
        public string dsSenha { get; set; }
        public string dsLogin { get; set; }
        public string dsSenhaConfirma { get; set; }
        public string nmUsuario { get; set; }
        public string dsCelular { get; set; }
        public string enderecoIp { get; set; }
        /// <summary>
        /// RequestService's secure calls send token_type and access_token together as the
        /// Authorization header.
        /// </summary>
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public string token_type { get; set; }
        public DateTime expires_in { get; set; }
        public int idEventoSelecionado { get; set; }
        public string nmEvento { get; set; }
        public DateTime dtInicioEvento { get; set; }
        public DateTime dtFimEvento { get; set; }
        public bool flLogado { get; set; }
        public bool flLembrarMe { get; set; }
        public bool flConsultor { get; set; }
    }
}
