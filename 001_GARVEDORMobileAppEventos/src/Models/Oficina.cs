using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    /// <summary>
    /// Details of a workshop or a plenary talk; talks have no workload.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Oficina
    {
        public string nmOficina { get; set; }
        public string nmProfessor { get; set; }
        public string nmSalao { get; set; }
        public int? nrCargaHoraria { get; set; }
    }
}
