/*
 * Starts the OneSignal push SDK, registers for notifications and exposes the player ID and push
 * token it reports. The IdsAvailable callback writes these values into one shared static
 * UserPushDevice, so both getters ask the SDK again on each call and return what that object holds
 * at that moment. On UWP every SDK call is skipped.
 */
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using GARVEDOR.MobileApp.Eventos.Models;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    [Preserve(AllMembers = true)]
    public static class PushServices
    {
        static UserPushDevice UserPush { get; set; } = new UserPushDevice();

        static void IdsAvailable(string playerID, string pushToken)
        {
            UserPush.PlayerID = playerID;
            UserPush.PushToken = pushToken;
        }

        static void CarregaPlayerIDToken()
        {
            try
            {
                if (Device.RuntimePlatform != "UWP")
                {
                    // Any exception here is swallowed, so the getters still return the current
                    // UserPush.
                    OneSignal.Current.IdsAvailable(IdsAvailable);
                }
            }
            catch
            {
            }
        }

        public static void IniciarServicoPush()
        {
            if (Device.RuntimePlatform != "UWP")
            {
                OneSignal.Current
                .StartInit("YOUR_ONESIGNAL_APP_ID")
                .EndInit();

                RegistrarServicoPush();
            }
        }

        public static void RegistrarServicoPush()
        {
            if (Device.RuntimePlatform != "UWP")
            {
                OneSignal.Current.RegisterForPushNotifications();
            }
        }

        public static UserPushDevice GetUserPush()
        {
            CarregaPlayerIDToken();
            // If the SDK has not yet run the callback, earlier values or the defaults come back.
            return UserPush;
        }
        public static string GetUserPushToken()
        {
            CarregaPlayerIDToken();
            // This returns the player ID, not the push token.
            return UserPush.PlayerID;
        }
    }
}
