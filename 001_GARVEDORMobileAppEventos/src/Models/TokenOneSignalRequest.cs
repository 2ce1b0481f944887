/*
 * Request body linking an event id, an e-mail and cdImei to a push player token.
 */
namespace GARVEDOR.MobileApp.Eventos.Models
{
    public class TokenOneSignalRequest
    {
        public int idEvento { get; set; }
        public string dsEmail { get; set; }
        public string cdImei { get; set; }
        public string cdPlayerToken { get; set; }

    }

}
