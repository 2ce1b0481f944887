/*
 * Declares asynchronous lookups for event materials: the talks of an event, the materials of a
 * talk or of a workshop by id, and a material's URL as a string.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface IMateriaisService
    {
        Task<List<DadosMobilePalestras>> GetPalestrasAsync(int idEvento);

        Task<List<DadosMobileMateriais>> GetMateriaisPalestra(int idPalestra);

        Task<List<DadosMobileMateriais>> GetMateriaisOficina(int idOficina);

        Task<string> GetUrlMaterialAsync(int idMaterial);
    }
}
