/*
 * Plain data holders for a participant's profile, the modules attached to it, and a follow-up
 * contact note tied to a module and participant by id.
 */
using System;
using System.Collections.Generic;

namespace GARVEDOR.MobileApp.Eventos.Models.Consultor
{
    public class AcompanhamentoContatoDados
    {
        public int IdModulo { get; set; }
        public int idParticipante { get; set; }
        public DateTime dtRetorno { get; set; }
        public string dsAnotacao { get; set; }
    }


    public class Modulo
    {
        public int IdModulo { get; set; }
        public string nmModulo { get; set; }
        /// <summary>
        /// Active flag is held as text, not bool.
        /// </summary>
        public string flAtivo { get; set; }
    }

    public class ParticipanteDados
    {
        public int idParticipante { get; set; }
        public string nmParticipante { get; set; }
        public string urlFotoParticipante { get; set; }
        public string dsEmail { get; set; }
        public string nmRazaoSocial { get; set; }
        /// <summary>
        /// Nullable, so a missing birth date stays null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? dtNascimento { get; set; }
        public List<string> lstEventos { get; set; }
        /// <summary>
        /// Products and consultant modules share the Modulo shape.
        /// </summary>
        public List<Modulo> lstProdutos { get; set; }
        public List<Modulo>lstModulosConsultor { get; set; }

    }
}
