/*
 * Static network helpers. One reports whether the device has internet access, using
 * Xamarin.Essentials, and the other looks up a local IPv4 address through DNS.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    [Preserve(AllMembers = true)]
    public static class ConexaoServices
    {
        /// <summary>
        /// Método que verifica se existe acesso à internet
        /// </summary>
        /// <returns></returns>
        public static bool VerificaConexao()
        {
            var access = Connectivity.NetworkAccess;
            // Only full internet access counts, so constrained, local-only, none and unknown all
            // give false.
            return access == NetworkAccess.Internet;
        }

        public static string GetIpDevice()
        {
            try
            {
                // Obtém o IP do dispositivo
                var host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (var ip in host.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return ip.ToString();
                    }
                }
                
                return "0.0.0.0";
                
            }catch
            {
                return "0.0.0.0";
            }

        }


    }
}
