/*
 * Notification record carrying routing fields, the event id, title, subtitle, message, display
 * date, an all-recipients flag, and the inclusion and change logins and dates; Preserve keeps
 * every property through linking.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
namespace GARVEDOR.MobileApp.Eventos.Models
{

    [Preserve(AllMembers = true)]
    public class Notificacao
    {
        public string msgClass { get; set; }
        public string usuarioId { get; set; }
        public string enderecoIp { get; set; }
        public int idNotificacao { get; set; }
        public int idEvento { get; set; }
        public string nmTitulo { get; set; }
        public string dsSubTitulo { get; set; }
        public string dsMensagem { get; set; }
        public DateTime dtExibicao { get; set; }
        /// <summary>
        /// A string flag like the other fl fields in these models, not a bool.
        /// </summary>
        public string flTodos { get; set; }
        public string dsLoginInclusao { get; set; }
        public string dsLoginAlteracao { get; set; }
        public DateTime dtInclusao { get; set; }
        public DateTime dtAlteracao { get; set; }
        public object Evento { get; set; }
    }
}
