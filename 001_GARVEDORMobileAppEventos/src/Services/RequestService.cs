using GARVEDOR.MobileApp.Eventos.Interfaces;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    /// <summary>
    /// Calls the Web API at full URLs. The Secure variants first check the token, renewing it when
    /// it has expired, and send it as the Authorization header; a failed check sends nothing and
    /// gives default(T). As in JsonServices, the reply body is read as JSON whatever the status
    /// code, so an error reply fills the fields it shares with T.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class RequestService : IRequestService
    {
        static readonly HttpClient client = new HttpClient();

        public async Task<T> GetAsyncSecure<T>(string Uri)
        {
            var request = await CriarRequisicaoSecure(HttpMethod.Get, Uri);
            return request == null ? default(T) : await EnviarAsync<T>(request);
        }

        public async Task<T> PostAsyncSecure<T>(string Uri, object Content)
        {
            var request = await CriarRequisicaoSecure(HttpMethod.Post, Uri);
            if (request == null)
            {
                return default(T);
            }
            request.Content = ConteudoJson(Content);
            return await EnviarAsync<T>(request);
        }

        /// <summary>
        /// Sends the pairs form-urlencoded, as the OAuth password grant at /token wants them.
        /// </summary>
        public Task<T> PostAsyncHeader<T>(string Uri, List<KeyValuePair<string, string>> LstKeys)
        {
            return EnviarAsync<T>(new HttpRequestMessage(HttpMethod.Post, Uri) { Content = new FormUrlEncodedContent(LstKeys) });
        }

        public Task<T> PostAsync<T>(string Uri, object Content)
        {
            return EnviarAsync<T>(new HttpRequestMessage(HttpMethod.Post, Uri) { Content = ConteudoJson(Content) });
        }

        public Task<TResult> GetAsync<TResult>(string uri)
        {
            return EnviarAsync<TResult>(new HttpRequestMessage(HttpMethod.Get, uri));
        }

        public Task<TResult> PostAsync<TRequest, TResult>(string uri, TRequest data)
        {
            return PostAsync<TResult>(uri, data);
        }

        public Task<TResult> PutAsync<TResult>(string uri, TResult data)
        {
            return PutAsync<TResult, TResult>(uri, data);
        }

        public Task<TResult> PutAsync<TRequest, TResult>(string uri, TRequest data)
        {
            return EnviarAsync<TResult>(new HttpRequestMessage(HttpMethod.Put, uri) { Content = ConteudoJson(data) });
        }

        /// <summary>
        /// The user's token is read after the check, which may have renewed it.
        /// </summary>
        static async Task<HttpRequestMessage> CriarRequisicaoSecure(HttpMethod method, string uri)
        {
            if (!await LoginServices.VerificaToken())
            {
                return null;
            }
            var request = new HttpRequestMessage(method, uri);
            var usuario = UsuarioServices.UsuarioApp;
            request.Headers.Authorization = new AuthenticationHeaderValue(usuario.token_type, usuario.access_token);
            return request;
        }

        static StringContent ConteudoJson(object content)
        {
            return new StringContent(JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json");
        }

        static async Task<T> EnviarAsync<T>(HttpRequestMessage request)
        {
            using (var response = await client.SendAsync(request))
            {
                var jsonResult = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<T>(jsonResult);
            }
        }
    }
}
