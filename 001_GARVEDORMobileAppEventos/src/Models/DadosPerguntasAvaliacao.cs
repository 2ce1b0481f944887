namespace GARVEDOR.MobileApp.Eventos.Models
{
    /// <summary>
    /// A question of the event's evaluation and the chosen answer, null while unanswered.
    /// </summary>
    public class DadosPerguntasAvaliacaoEvento
    {
        public int idEventoAvaliacao { get; set; }
        public string dsPergunta { get; set; }
        public int? idResposta { get; set; }
    }

    /// <summary>
    /// A question of a workshop's evaluation and the chosen answer, null while unanswered.
    /// </summary>
    public class DadosPerguntasAvaliacaoOficina
    {
        public int idOficinaAvaliacao { get; set; }
        public string dsPergunta { get; set; }
        public int? idResposta { get; set; }
    }

    /// <summary>
    /// One step of the answer scale; ids rise with the number of stars.
    /// </summary>
    public class AvaliacaoResposta
    {
        public int idResposta { get; set; }
        public string cdResposta { get; set; }
        public string dsResposta { get; set; }
    }

    /// <summary>
    /// A teacher to be rated in the event or in a workshop, and the chosen answer.
    /// </summary>
    public class DadosAvaliacaoProfessor
    {
        public int? idAvaliacaoProfessorResposta { get; set; }
        public int? idEvento { get; set; }
        public int? idOficina { get; set; }
        public int idProfessor { get; set; }
        public string nmProfessor { get; set; }
        public int? idResposta { get; set; }
    }

    /// <summary>
    /// An event the user may be interested in.
    /// </summary>
    public class DadosAvaliacaoInteresseEvento
    {
        public int idEvento { get; set; }
        public string nmEvento { get; set; }
        public bool flTemInteresse { get; set; }
    }
}
