/*
 * Property names match the OAuth 2.0 token response fields, so a success carries access_token and
 * related values and a failure carries error and error_description.
 */
using Xamarin.Forms.Internals;


namespace GARVEDOR.MobileApp.Eventos.Models.Responses
{
    [Preserve(AllMembers = true)]
    public class LoginResponse
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public string expires_in { get; set; }
        public string refresh_token { get; set; }
        public string error { get; set; }
        public string error_description { get; set; }
    }
}
