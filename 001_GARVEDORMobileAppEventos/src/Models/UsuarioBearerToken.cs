/*
 * Three independent role flags; nothing here stops more than one being true.
 */
namespace GARVEDOR.MobileApp.Eventos.Models
{
    public class UsuarioBearerToken
    {
        public bool flConsultor { get; set; }
        public bool flAdministrador { get; set; }
        public bool flSupervisor { get; set; }
    }
}
