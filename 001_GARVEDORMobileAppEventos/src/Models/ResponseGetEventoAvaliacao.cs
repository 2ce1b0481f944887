using System.Collections.Generic;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    /// <summary>
    /// The event's evaluation form with the user's answers; the same shape is posted back.
    /// </summary>
    public class ResponseGetEventoAvaliacao
    {
        public List<DadosPerguntasAvaliacaoEvento> lstPerguntas { get; set; }
        public List<AvaliacaoResposta> lstRespostas { get; set; }
        public List<DadosAvaliacaoProfessor> lstProfessores { get; set; }
        public DadosAvaliacaoComentarioEvento AvaliacaoComentario { get; set; }
        public List<DadosAvaliacaoInteresseEvento> lstEventosInteresses { get; set; }
    }
}
