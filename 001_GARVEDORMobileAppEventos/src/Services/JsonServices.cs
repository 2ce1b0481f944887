/*
 * Static JSON and HTTP helpers built on Json.NET and HttpClient. Each request method creates a new
 * HttpClient and sets BaseAddress from the Uri argument. It then sends the relative url, reads the
 * body as text and deserializes it into T. The secure methods first call
 * LoginServices.VerificaToken: on false they skip the request, and on true they add an
 * Authorization header made of token_type and token. PostAsyncHeader sends form fields with no
 * authentication.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    [Preserve(AllMembers = true)]
    public static class  JsonServices
    {
        public static string SerializeToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T DeserializeFromJson<T>(string jsonObj)
        {
            var val = JsonConvert.DeserializeObject<T>(jsonObj);

            return val;
        }

        public static async Task<T> GetAsyncSecure<T>(string Uri, string url, string token_type, string token)
        {
            // AUTENTICAÇÃO
            HttpClient client = new HttpClient();
            // An empty token makes the call anonymous, so neither VerificaToken nor the header is
            // used. A null token is not equal to "" and takes the authenticated branch.
            if (token != "")
            {
                if(await LoginServices.VerificaToken())
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(token_type, token);
                }
                else
                {
                    return JsonConvert.DeserializeObject<T>("");
                }
            }

            client.BaseAddress = new Uri(Uri);
            var response = await client.GetAsync(url);

            var jsonResult = await response.Content.ReadAsStringAsync();

            // The body is deserialized whatever the HTTP status code is.
            var content = JsonConvert.DeserializeObject<T>(jsonResult);

            return content;
        }

        public static async Task<T> PostAsyncSecureArquivo<T>(string Uri, string url, string token_type, string token, object classParametros, byte[] p_Arquivo)
        {
            // AUTENTICAÇÃO
            HttpClient client = new HttpClient();
            

            // Unlike GetAsyncSecure, this method always checks the token, even when the token is
            // empty.
            if (await LoginServices.VerificaToken())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(token_type, token);
            }
            else
            {
                return JsonConvert.DeserializeObject<T>("");
            }


            // The JSON of classParametros is the first part. The file bytes, when given, are added
            // as a second part, and neither part gets a form field name.
            var formData = new MultipartFormDataContent();

            var classParametrosJson = new StringContent(JsonConvert.SerializeObject(classParametros), Encoding.UTF8, "application/json");
            formData.Add(classParametrosJson);

            if(p_Arquivo != null)
            {
                var Arquivo = new ByteArrayContent(p_Arquivo);
                formData.Add(Arquivo);
            }

           



            client.BaseAddress = new Uri(Uri);
            var response = await client.PostAsync(url, formData);




            var jsonResult = await response.Content.ReadAsStringAsync();

            var content = JsonConvert.DeserializeObject<T>(jsonResult);

            return content;
        }

        public static async Task<T> PostAsyncSecure<T>(string Uri, string url, string token_type, string token, object classParametros)
        {
            // AUTENTICAÇÃO
            HttpClient client = new HttpClient();

            if (await LoginServices.VerificaToken())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(token_type, token);
            }
            else
            {
                return JsonConvert.DeserializeObject<T>("");
            }

            var json = JsonConvert.SerializeObject(classParametros);

            var httpContent = new StringContent(json, Encoding.UTF8, "application/json");

            client.BaseAddress = new Uri(Uri);
            var response = await client.PostAsync(url, httpContent);

            var jsonResult = await response.Content.ReadAsStringAsync();

            var content = JsonConvert.DeserializeObject<T>(jsonResult);
            return content;
        }

        /// <summary>
        /// LstKeys is sent as url-encoded pairs. For example, ("a","1") and ("b","x y") become
        /// a=1&amp;b=x+y.
        /// </summary>
        public static async Task<T> PostAsyncHeader<T>(string Uri, string url, List<KeyValuePair<string, string>> LstKeys)
        {
            HttpClient client = new HttpClient();
            

            FormUrlEncodedContent formContent = new FormUrlEncodedContent(LstKeys);
            formContent.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");


            client.BaseAddress = new Uri(Uri);
            var response = await client.PostAsync(url, formContent);

            var jsonResult = await response.Content.ReadAsStringAsync();

            var content = JsonConvert.DeserializeObject<T>(jsonResult);

            return content;

        }
    }
}
