using Newtonsoft.Json;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    /// <summary>
    /// How the user heard of the event. The server keeps each answer as "Sim" or "Não" in the fl*
    /// fields; the screen toggles the Switch* ones, and each switch writes its fl* value.
    /// </summary>
    public class DadosAvaliacaoComentarioEvento
    {
        public string flRedesSociais { get; set; }
        public string flRevista { get; set; }
        public string flEmail { get; set; }
        public string flConsultoria { get; set; }
        public string flIndicacao { get; set; }
        public string flOutro { get; set; }

        [JsonIgnore]
        public bool SwitchRedesSociais { get => flRedesSociais == "Sim"; set => flRedesSociais = value ? "Sim" : "Não"; }
        [JsonIgnore]
        public bool SwitchRevistas { get => flRevista == "Sim"; set => flRevista = value ? "Sim" : "Não"; }
        [JsonIgnore]
        public bool SwitchEmail { get => flEmail == "Sim"; set => flEmail = value ? "Sim" : "Não"; }
        [JsonIgnore]
        public bool SwitchConsultoria { get => flConsultoria == "Sim"; set => flConsultoria = value ? "Sim" : "Não"; }
        [JsonIgnore]
        public bool SwitchIndicacao { get => flIndicacao == "Sim"; set => flIndicacao = value ? "Sim" : "Não"; }
        [JsonIgnore]
        public bool SwitchOutro { get => flOutro == "Sim"; set => flOutro = value ? "Sim" : "Não"; }
    }
}
