/*
 * Implements IOneSignalService with only an empty constructor, so it holds no state.
 */
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Newtonsoft.Json.Linq;
using GARVEDOR.MobileApp.Eventos.Interfaces;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    public class OneSignalService : IOneSignalService
    {
        public OneSignalService()
        {
        }
    }
}
