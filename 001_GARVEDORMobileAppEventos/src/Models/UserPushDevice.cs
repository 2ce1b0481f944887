/*
 * Holds a push player id and its device token, preserved from linking.
 */
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    [Preserve(AllMembers = true)]
    public class UserPushDevice
    {
        public string PlayerID { get; set; }
        public string PushToken { get; set; }
    }
}
