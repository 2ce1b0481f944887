/*
 * Asks the platform for the runtime permissions that match a key string, using Xamarin.Essentials,
 * and sends one or two requests depending on the key.
 */
using System;
using Xamarin.Forms.Internals;
using Xamarin.Essentials;

namespace GARVEDOR.MobileApp.Eventos.Services
{
    [Preserve(AllMembers = true)]
    public class PermissaoServices
    {
        /// <summary>
        /// Being async void, this returns to its caller at the first await, and the status of each
        /// request is discarded; an unknown key requests nothing.
        /// </summary>
        public async void PedirPermissao(string p_permissao)
        {
            if (p_permissao == "armazenamento")
            {
                // Each request is awaited before the next, so read is requested before write.
                await Permissions.RequestAsync<Permissions.StorageRead>();
                await Permissions.RequestAsync<Permissions.StorageWrite>();
            }
            else if (p_permissao == "camera")
            {
                await Permissions.RequestAsync<Permissions.Camera>();
            }
            else if (p_permissao == "chamada")
            {
                await Permissions.RequestAsync<Permissions.Phone>();
            }
            else if (p_permissao == "contatos")
            {
                await Permissions.RequestAsync<Permissions.ContactsRead>();
                await Permissions.RequestAsync<Permissions.ContactsWrite>();
            }
        }
    }
}
