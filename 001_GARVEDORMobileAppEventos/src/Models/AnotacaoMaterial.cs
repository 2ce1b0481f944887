/*
 * Represents one note attached to a material and exposes the commands a list cell binds to for
 * removing, saving and sharing it. Each action builds a separate copy of the note and sends it
 * through the notes service from the Xamarin.Forms DependencyService, so the bound instance's own
 * flRemovido is never changed. Removal and save use the same PostAnotacaoAsync call and differ
 * only in the flRemovido value. IsTela must point at the owning notes view model before removal
 * runs, because the item removes itself from that view model's list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    public class AnotacaoMaterial
    {
        /// <summary>
        /// Resolved in the constructor, so every note object does its own DependencyService lookup.
        /// </summary>
        private readonly Interfaces.IAnotacoesService AnotacoesService;
        public AnotacaoMaterial()
        {
            AnotacoesService = DependencyService.Get<Interfaces.IAnotacoesService>();
        }

        public int idAnotacaoMaterial { get; set; }
        public int idMaterial { get; set; }
        public string dsAnotacao { get; set; }
        public string flRemovido { get; set; }

        /// <summary>
        /// The owning screen's view model; ActionRemoverAnotacao removes this instance from its
        /// ItensAnotacoes collection.
        /// </summary>
        public ViewModels.AnotacoesViewModel IsTela { get; set; }
        public string nmMaterial { get; set; }

        /// <summary>
        /// An id of 0 means the note has no server record, so it is only dropped from the list.
        /// Otherwise a copy flagged "Sim" is posted, and the item leaves the list only when the
        /// service returns a non-null result. It is async void so it can be a Command target, and
        /// exceptions are caught inside.
        /// </summary>
        public async void ActionRemoverAnotacao()
        {
            if (idAnotacaoMaterial != 0)
            {
                try
                {
                    AnotacaoMaterial anotacao = new AnotacaoMaterial
                    {
                        idAnotacaoMaterial = idAnotacaoMaterial,
                        idMaterial = idMaterial,
                        dsAnotacao = dsAnotacao,
                        flRemovido = "Sim"

                    };
                    var anotacaoatualizada = await AnotacoesService.PostAnotacaoAsync(anotacao);
                    if (anotacaoatualizada != null)
                    {
                        // A null reply leaves the note visible, so the user can try again.
                        IsTela.ItensAnotacoes.Remove(this);
                    }
                }
                catch
                {
                    await Services.DialogServices.MostrarErroConexao();
                }

            }
            else
            {
                IsTela.ItensAnotacoes.Remove(this);
            }



        }

        /// <summary>
        /// Empty or null text is ignored without a message. The id returned by the service is
        /// copied back, so a note first saved with id 0 gets its server id and later saves and
        /// removals target that record.
        /// </summary>
        public async void ActionSalvarAnotacao()
        {
            try
            {
                if (dsAnotacao == "" || dsAnotacao == null)
                {
                    return;
                }
                AnotacaoMaterial anotacao = new AnotacaoMaterial
                {
                    idAnotacaoMaterial = idAnotacaoMaterial,
                    idMaterial = idMaterial,
                    dsAnotacao = dsAnotacao,
                    flRemovido = "Não"
                };
                var anotacaoatualizada = await AnotacoesService.PostAnotacaoAsync(anotacao);
                if (anotacaoatualizada != null)
                {
                    idAnotacaoMaterial = anotacaoatualizada.idAnotacaoMaterial;
                }
            }
            catch
            {
                await Services.DialogServices.MostrarMensagem("", "Ocorreu Um Problema Ao Salvar Sua Anotação, Tente Novamente Mais Tarde...");
            }

        }

        /// <summary>
        /// Asks for confirmation, then posts a feed entry with idFeed 0 for the selected event,
        /// using the logged-in user's email and token. Example: material "Aula 1" with note "ok"
        /// yields "Veja a minha anotação do Material:\r\nAula 1\r\n\r\nAnotação:\r\nok".
        /// </summary>
        public async void ActionCompartilharAnotacao()
        {
            try
            {
                if (dsAnotacao == "" || dsAnotacao == null)
                {
                    return;
                }     

                var fechar = await Services.DialogServices.ConfirmacaoMensagem("", $"Deseja Compartilhar Esta Anotação No Feed Do Evento ?", "Sim", "Não");
                if (fechar)
                {
                    string dsPublicacao = $"Veja a minha anotação do Material:\r\n{nmMaterial}\r\n\r\nAnotação:\r\n{dsAnotacao}";

                    FeedDadosRequest dadosPost = new FeedDadosRequest()
                    {
                        idFeed = 0,
                        idEvento = Services.UsuarioServices.UsuarioApp.idEventoSelecionado,
                        dsEmailParticipante = Services.UsuarioServices.UsuarioApp.dsEmail,
                        dsPublicacao = dsPublicacao

                    };

                    // The final null argument sends no file, and the success message appears only
                    // when the API answers true.
                    var requestcan = await Services.JsonServices.PostAsyncSecureArquivo<bool>(AppSettings.WebApiUrl, $"/np/eventos/api/feed/", Services.UsuarioServices.UsuarioApp.token_type, Services.UsuarioServices.UsuarioApp.access_token, dadosPost, null);
                    if (requestcan)
                    {
                        await Services.DialogServices.MostrarMensagem("", "Anotação Compartilhada No Feed.");
                    }
                }
            }
            catch
            {
                await Services.DialogServices.MostrarErroConexao();
            }

        }

        /// <summary>
        /// Each getter returns a new Command wrapping the matching action, so every binding read
        /// gets a fresh instance.
        /// </summary>
        public ICommand CmdRemoverAnotacao
        {
            get
            {
                return new Command(ActionRemoverAnotacao);
            }
        }
        public ICommand CmdSalvarAnotacao
        {
            get
            {
                return new Command(ActionSalvarAnotacao);
            }
        }

        public ICommand CmdCompartilharAnotacao
        {
            get
            {
                return new Command(ActionCompartilharAnotacao);
            }
        }
    }
}
