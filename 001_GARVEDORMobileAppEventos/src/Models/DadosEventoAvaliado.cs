namespace GARVEDOR.MobileApp.Eventos.Models
{
    /// <summary>
    /// The event's evaluation status; qtdAvaliacoes counts the user's evaluations, and the Status
    /// texts are set by the screen.
    /// </summary>
    public class DadosEventoAvaliado
    {
        public string nmEvento { get; set; }
        public int qtdAvaliacoes { get; set; }
        public string StatusCor { get; set; }
        public string TextAvaliacao { get; set; }
        public string StatusAvaliacao { get; set; }
    }
}
