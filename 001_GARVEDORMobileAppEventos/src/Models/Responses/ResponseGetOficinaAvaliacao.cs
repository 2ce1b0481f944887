/*
 * Groups an evaluation's questions, answers and professor data, which comes both as a single
 * Professor and as lstProfessores.
 */
using System.Collections.Generic;

namespace GARVEDOR.MobileApp.Eventos.Models.Responses
{
    public class ResponseGetOficinaAvaliacao
    {
        public List<AvaliacaoResposta> lstRespostas { get; set; }
        public List<DadosPerguntasAvaliacaoOficina> lstPerguntas { get; set; }
        public DadosAvaliacaoProfessor Professor { get; set; }
        public List<DadosAvaliacaoProfessor> lstProfessores { get; set; }
    }
}
