/*
 * Data pairing a user name and event name with a passport code, preserved from linker removal.
 */
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    [Preserve(AllMembers = true)]
    public class PassaporteUsuario
    {
        public string nmUsuario { get; set; }
        public string nmEvento { get; set; }

        public string cdPassaport { get; set; }

     }
}
