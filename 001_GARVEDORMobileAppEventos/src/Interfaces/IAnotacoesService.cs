/*
 * Async contract that lists the AnotacaoMaterial entries for a material id and posts one, getting
 * an AnotacaoMaterial back.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    public interface IAnotacoesService
    {
        Task<List<AnotacaoMaterial>> GetAnotacoesAsync(Int32 idMaterial);
        Task<AnotacaoMaterial> PostAnotacaoAsync(AnotacaoMaterial Anotacao);


    }
}
