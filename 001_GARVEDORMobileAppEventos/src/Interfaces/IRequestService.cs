/*
 * Declares generic request helpers that each return a result of a type the caller chooses. The
 * Secure and header variants take an object or key-value pairs, and the rest are typed GET, POST
 * and PUT overloads.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface IRequestService
    {
        Task<T> GetAsyncSecure<T>(string Uri);

        Task<T> PostAsyncSecure<T>(string Uri, object Content);

        Task<T> PostAsyncHeader<T>(string Uri, List<KeyValuePair<string, string>> LstKeys);

        Task<T> PostAsync<T>(string Uri, object Content);

        Task<TResult> GetAsync<TResult>(string uri);
        Task<TResult> PostAsync<TRequest, TResult> (string uri, TRequest data);
        Task<TResult> PutAsync<TResult>(string uri, TResult data);
        Task<TResult> PutAsync<TRequest, TResult>(string uri, TRequest data);
    }
}
