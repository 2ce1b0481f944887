/*
 * Exercises the social screens (feed, likes, comments, friends, friend requests, QR friendship and
 * chat) by driving a Celular through text commands and checking both the screen text in Tela and
 * the server store Loja. Most tests start from NoFeed, which signs in, enters the Foz do Iguaçu
 * event and opens the feed. Some tests first add or remove rows in Loja, so the screens load that
 * prepared state. The chat test also opens SignalR HubConnections to ChatHub as other users,
 * sending and receiving through the same server the app uses, and records on which
 * SynchronizationContext the app's message list changes.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text.RegularExpressions;
using GARVEDOR.MobileApp.Eventos.Models;
using Microsoft.AspNet.SignalR.Client;
using Xunit;

namespace GARVEDOR.MobileApp.Eventos.Tests
{
    /// <summary>Feed, friends and chat (issue 11), as Ana in the congress.</summary>
    public class SocialTests
    {
        /// <summary>
        /// Static shortcut to the server store, which the tests read and also change directly to
        /// set up data.
        /// </summary>
        static WebApi.Loja Loja => WebApi.Servidor.Loja;

        /// <summary>
        /// Returns a Celular already on the feed of the Foz do Iguaçu event; the caller owns it and
        /// disposes it with using.
        /// </summary>
        static Celular NoFeed()
        {
            var c = new Celular();
            c.EntrarNoEvento("ana@exemplo.com", "ana123", "Foz do Iguaçu");
            c.Tocar("Feed");
            return c;
        }

        /// <summary>
        /// Counts the non-overlapping literal occurrences of a text on the screen; Regex.Escape
        /// keeps characters such as ! from being read as pattern syntax, and the tests use the
        /// count to prove that no row is duplicated.
        /// </summary>
        static int Contar(string tela, string texto) => Regex.Matches(tela, Regex.Escape(texto)).Count;

        [Fact]
        public void Feed_do_mais_novo_ao_mais_antigo_paginado_uma_vez_por_pagina_e_foto_abre()
        {
            using var c = NoFeed();
            // The newest post comes first, and the oldest post is not on the first page.
            Assert.True(c.Tela.IndexOf("Até o próximo congresso!") < c.Tela.IndexOf("Chegando para a abertura."));
            Assert.DoesNotContain("Que evento incrível!", c.Tela);
            // Loading more with the server gone must fail quietly; once the server is back the
            // same command loads the next page, and each post text shows exactly once, with 12
            // like counters on screen.
            c.ServidorFora();
            c.Fazer($"more {c.N("lista")}");
            Assert.False(c.Erros, string.Join("\n", c.Saida));
            c.ServidorDeVolta();
            c.Fazer($"more {c.N("lista")}");
            Assert.Equal(1, Contar(c.Tela, "Que evento incrível!"));
            Assert.Equal(1, Contar(c.Tela, "Até o próximo congresso!"));
            Assert.Equal(12, Contar(c.Tela, "Curtidas"));
            // Refresh goes back to the first page alone, so the older post leaves the screen.
            c.Fazer($"refresh {c.N("lista")}");
            Assert.Equal(0, Contar(c.Tela, "Que evento incrível!"));
            Assert.Equal(1, Contar(c.Tela, "Até o próximo congresso!"));

            // Tapping the image of post 11 opens the photo viewer, which Saida logs with the image
            // address and the post text.
            c.Tocar("imagem: " + c.Api.TrimEnd('/') + "/arquivos/feed/11");
            Assert.Contains($">> foto: {c.Api.TrimEnd('/')}/arquivos/feed/11 Fotos do evento em breve.", c.Saida);
        }

        [Fact]
        public void Publicar_texto_ou_foto_da_galeria_e_a_publicacao_aparece_no_feed()
        {
            using var c = new Celular();
            c.EntrarNoEvento("ana@exemplo.com", "ana123", "Cascavel");
            c.Tocar("Feed");
            // This event has no posts yet, so the empty-feed prompt shows.
            Assert.Contains("Publique a primeira foto do Feed !", c.Tela);
            c.Tocar("NOVA PUBLICAÇÃO");
            // Publishing with neither text nor photo is refused with an alert.
            c.Tocar("(PUBLICAR)");
            Assert.Contains("Para fazer uma postagem você precisa escrever algo ou publicar uma foto.", c.Tela);
            c.Tocar("(Ok)");
            c.Digitar("Digite o texto", "Bom dia, congresso!");
            c.Tocar("(PUBLICAR)");
            Assert.Contains("== FrmFeed", c.Tela);
            Assert.Contains("Bom dia, congresso!", c.Tela);
            Assert.DoesNotContain("Publique a primeira foto do Feed !", c.Tela);
            // The text post reached the server store as its last post.
            Assert.Equal("Bom dia, congresso!", Loja.posts.Last().dsPublicacao);

            var foto = System.IO.Path.Combine(c.Pasta, "foto.jpg");
            // A five-byte file is written to the test folder, and queuing its path in Respostas
            // answers the photo picker, so the preview reports 5 bytes.
            System.IO.File.WriteAllBytes(foto, new byte[] { 0xFF, 0xD8, 1, 2, 3 });
            c.Tocar("NOVA PUBLICAÇÃO");
            c.Respostas.Enqueue(foto);
            c.Tocar("(SELECIONAR FOTO)");
            Assert.Contains("imagem: (5 bytes)", c.Tela);
            c.Tocar("(PUBLICAR)");
            // The server receives the file name and the bytes as Base64, which decode back to the
            // same five bytes.
            var post = Loja.posts.Last();
            Assert.Equal("foto.jpg", post.nmFoto);
            Assert.Equal(new byte[] { 0xFF, 0xD8, 1, 2, 3 }, Convert.FromBase64String(post.fotoBase64));

            // The photo post is newer, so its image must appear above the text post.
            Assert.True(c.Tela.IndexOf($"/arquivos/feed/{post.idFeed}") < c.Tela.IndexOf("Bom dia, congresso!"));
        }

        [Fact]
        public void Curtir_e_descurtir_com_contagem_e_cor_e_quem_curtiu()
        {
            using var c = NoFeed();
            var item = (FeedItem)null;
            // Tapping the like control of the newest post raises its count to 2.
            c.Fazer($"tap {c.N("Até o próximo congresso!") + 2}");
            Assert.Contains("2 Curtidas", c.Tela);
            // The FeedVM is reached through the first child of the current tabbed page; item keeps
            // the first feed item, so the later colour check sees the same object after the
            // unlike.
            item = ((GARVEDOR.MobileApp.Eventos.Feed.FeedVM)((Xamarin.Forms.TabbedPage)GARVEDOR.MobileApp.Eventos.AppSettings.Navigator.CurrentPage).Children[0].BindingContext).ItemsFeed.First();
            Assert.Equal(Xamarin.Forms.Color.FromHex("#77abff"), item.IsCorCurtir);
            // The likers list shows both names in upper case.
            c.Tocar("2 Curtidas");
            Assert.Contains("BRUNO COSTA", c.Tela);
            Assert.Contains("ANA SILVA", c.Tela);
            c.Fazer("back");
            c.Fazer($"tap {c.N("Até o próximo congresso!") + 2}");
            Assert.Contains("1 Curtidas", c.Tela);
            Assert.Equal(Xamarin.Forms.Color.FromHex("#990000"), item.IsCorCurtir);
            // The unlike removes this user's like on post 12 from the store.
            Assert.DoesNotContain(Loja.curtidas, x => x.idFeed == 12 && x.dsEmail == "ana@exemplo.com");
        }

        [Fact]
        public void Comentarios_lidos_adicionados_e_o_proprio_apagado_com_pressao_longa()
        {
            using var c = NoFeed();
            c.Tocar("1 Comentários");
            Assert.Contains("BRUNO COSTA | Com certeza!", c.Tela);
            // A long press on another user's comment must not open the options pop-up.
            c.Fazer($"long {c.N("Com certeza!")}");
            Assert.DoesNotContain("pop-up FrmPopOpcoesComentario", c.Tela);
            c.Digitar("Escreva um comentário", "Também acho!");
            c.Tocar("ic_send.png");
            // The new comment shows with the author's name in upper case, and a long press on it
            // opens the options, where Apagar removes it.
            Assert.Contains("ANA SILVA | Também acho!", c.Tela);
            c.Fazer($"long {c.N("Também acho!")}");
            c.Tocar("Apagar");
            Assert.DoesNotContain("Também acho!", c.Tela);
            // The same text is sent once more, so after going back the post shows 2 comments.
            c.Digitar("Escreva um comentário", "Também acho!");
            c.Tocar("ic_send.png");
            c.Fazer("back");
            Assert.Contains("2 Comentários", c.Tela);

            c.Tocar("2 Comentários");
            // Deleting it from the reopened list shows a toast, the feed count drops back to 1,
            // and the store keeps a single comment.
            c.Fazer($"long {c.N("Também acho!")}");
            c.Tocar("Apagar");
            Assert.Contains(">> toast: Comentário apagado", c.Saida);
            Assert.DoesNotContain("Também acho!", c.Tela);
            c.Fazer("back");
            Assert.Contains("1 Comentários", c.Tela);
            Assert.Single(Loja.comentarios);
        }

        [Fact]
        public void Amigos_busca_e_remove_com_confirmacao()
        {
            using var c = NoFeed();
            // An accepted friendship (dtAceite set) whose sender is the other user is added
            // straight to the store, and it must still show in this user's friend list.
            Loja.amizades.Add(new WebApi.Amizade { dsEmail = "davi@exemplo.com", dsEmailAmigo = "ana@exemplo.com", dtAceite = DateTime.Now });
            c.Fazer("tab 2");
            c.Tocar("AMIGOS");
            Assert.Contains("Bruno Costa", c.Tela);
            Assert.Contains("Davi Rocha", c.Tela);
            // The search narrows the list, and clearing it brings every friend back.
            c.Digitar("Pesquisar...", "dav");
            Assert.DoesNotContain("Bruno Costa", c.Tela);
            c.Digitar("Pesquisar...", "");
            // Tapping a friend asks for confirmation, Sim removes the friendship, and SaoAmigos
            // must then be false.
            c.Fazer($"tap {c.N("Bruno Costa")}");
            Assert.Contains("Deseja realmente remover o Bruno Costa?", c.Tela);
            c.Tocar("(Sim)");
            Assert.Contains("Amigo Removido Com Sucesso!!", c.Tela);
            c.Tocar("(Ok)");
            Assert.DoesNotContain("Bruno Costa", c.Tela);
            Assert.False(Loja.SaoAmigos("ana@exemplo.com", "bruno@exemplo.com"));
        }

        [Fact]
        public void Solicitacoes_recebidas_aceitas_ou_recusadas_e_enviadas_canceladas()
        {
            using var c = NoFeed();
            // An incoming request is added and every row with that user as target is removed; a
            // pending request to another user is added, and only the accepted rows targeting him
            // are removed, so he appears under sent requests alone.
            Loja.amizades.Add(new WebApi.Amizade { dsEmail = "elisa@exemplo.com", dsEmailAmigo = "ana@exemplo.com" });
            Loja.amizades.RemoveAll(a => a.dsEmailAmigo == "elisa@exemplo.com");
            Loja.amizades.Add(new WebApi.Amizade { dsEmail = "ana@exemplo.com", dsEmailAmigo = "bruno@exemplo.com" });
            Loja.amizades.RemoveAll(a => a.dsEmailAmigo == "bruno@exemplo.com" && a.dtAceite != null);
            c.Fazer("tab 2");
            c.Tocar("SOLICITAÇÕES");
            Assert.Contains("Davi Rocha", c.Tela);
            Assert.Contains("Elisa Prado", c.Tela);
            // Tapping the row accepts the request; tapping the control beside the other name
            // rejects it, and no row between the two users is left in the store.
            c.Fazer($"tap {c.N("Davi Rocha")}");
            Assert.Contains("Amigo Aceito Com Sucesso!!", c.Tela);
            c.Tocar("(Ok)");
            Assert.True(Loja.SaoAmigos("ana@exemplo.com", "davi@exemplo.com"));
            Assert.DoesNotContain("Davi Rocha", c.Tela);
            c.Fazer($"tap {c.N("Elisa Prado") + 1}");
            Assert.Contains("Amigo Rejeitado Com Sucesso!!", c.Tela);
            c.Tocar("(Ok)");
            Assert.DoesNotContain(Loja.amizades, a => WebApi.Loja.Par(a, "ana@exemplo.com", "elisa@exemplo.com"));

            // A sent request can be cancelled, which removes the pending row from the store.
            c.Tocar("ENVIADOS");
            Assert.Contains("Bruno Costa", c.Tela);
            c.Tocar("(Cancelar)");
            Assert.Contains("Solicitação de amizade cancelada com Sucesso!!", c.Tela);
            c.Tocar("(Ok)");
            Assert.DoesNotContain("Bruno Costa", c.Tela);
            Assert.DoesNotContain(Loja.amizades, a => WebApi.Loja.Par(a, "ana@exemplo.com", "bruno@exemplo.com"));
        }

        [Fact]
        public void Qr_do_passaporte_faz_amizade_e_avisa_quando_ja_sao_amigos()
        {
            using var c = NoFeed();
            c.Fazer("tab 2");
            // Queuing the scanned code answers the QR reader: a code for someone not yet a friend
            // adds them, while a code for an existing friend gives the warning.
            c.Respostas.Enqueue("PASS-ELISA");
            c.Tocar("QR AMIGO");
            Assert.Contains("Amigo adicionado com sucesso !!", c.Tela);
            c.Tocar("(Ok)");
            Assert.Contains("Elisa Prado", c.Tela);
            c.Respostas.Enqueue("PASS-BRUNO");
            c.Tocar("QR AMIGO");
            Assert.Contains("Este QrCode não pertence a um amigo ou ele já está adicionado !!", c.Tela);
        }

        [Fact]
        public void Bate_papo_lista_conversas_com_a_ultima_mensagem_e_apaga()
        {
            using var c = NoFeed();
            // Tab 3 lists each chat with its last message.
            c.Fazer("tab 3");
            Assert.Contains("Bruno Costa", c.Tela);
            Assert.Contains("Mensagem 20", c.Tela);
            c.Tocar("ellipsis-v");
            c.Tocar("Apagar");
            Assert.Contains(">> toast: Chat apagado", c.Saida);
            Assert.DoesNotContain("Bruno Costa", c.Tela);
            // Deleting a chat only hides it for this user: the store keeps the single chat, with
            // this user's email added to ocultoPara.
            Assert.Contains("ana@exemplo.com", Loja.chats.Single().ocultoPara);
        }

        [Fact]
        public void Nova_conversa_escolhe_um_amigo_e_abre_o_chat_com_ele()
        {
            using var c = NoFeed();
            Loja.amizades.Add(new WebApi.Amizade { dsEmail = "davi@exemplo.com", dsEmailAmigo = "ana@exemplo.com", dtAceite = DateTime.Now });
            c.Fazer("tab 3");
            c.Tocar("(NOVA CONVERSA)");
            Assert.Contains("== FrmNovaConversa", c.Tela);
            c.Fazer($"item {c.N("Davi Rocha")}");
            Assert.Contains("== FrmChat", c.Tela);
            Assert.Contains("Davi Rocha", c.Tela);
            c.Fazer("back");
            Assert.Contains("== FrmBatePapo", c.Tela);
        }

        [Fact]
        public void Chat_com_historico_mais_antigas_envio_e_recebimento_ao_vivo_copiar_e_apagar()
        {
            // The first connection fails with the server out of reach; the next screen connects again.
            using var c = new Celular();
            c.EntrarNoEvento("ana@exemplo.com", "ana123", "Foz do Iguaçu");
            c.ServidorFora();
            c.Tocar("Feed");
            // Polls for about five seconds at most while the app still reports a connection or an
            // alert is open, closing each alert, so IsConectou is settled to false before the
            // server comes back.
            for (int i = 0; i < 50 && (GARVEDOR.MobileApp.Eventos.Services.ChatServices.IsConectou || c.Tela.Contains("== alerta")); i++)
            {
                if (c.Tela.Contains("== alerta"))
                    c.Tocar("(Ok)");
                System.Threading.Thread.Sleep(100);
                c.Esperar();
            }
            Assert.False(GARVEDOR.MobileApp.Eventos.Services.ChatServices.IsConectou);
            // With the server back, reopening the feed makes the app connect again.
            c.ServidorDeVolta();
            c.Fazer("back");
            c.Tocar("Feed");

            // A separate hub connection, identified by its dsEmail header, acts as the friend; the
            // messages it receives are collected for the check further down.
            var recebidas = new BlockingCollection<string>();
            using var bruno = new HubConnection(c.Api.TrimEnd('/') + "/np/eventos/chatmobile");
            bruno.Headers.Add("dsEmail", "bruno@exemplo.com");
            var hub = bruno.CreateHubProxy("ChatHub");
            hub.On<string, string>("RecebeMensagem", (de, texto) => recebidas.Add($"{de}: {texto}"));
            bruno.Start().Wait();

            c.Fazer("tab 3");
            // The chat opens on the newest page of history, from message 6 up, and refresh loads
            // the older messages down to 1; the trailing space keeps Mensagem 1 and Mensagem 5
            // from matching the two-digit numbers.
            c.Fazer($"tap {c.N("Mensagem 20") - 1}");
            Assert.Contains("Mensagem 6", c.Tela);
            Assert.DoesNotContain("Mensagem 5 ", c.Tela);
            c.Fazer($"refresh {c.N("lista")}");
            Assert.Contains("Mensagem 1 ", c.Tela);
            var naThreadUi = new ConcurrentQueue<bool>();
            // Each change to ListMessages records whether SynchronizationContext.Current is
            // Host.LacoUi, and the check further down requires every entry to be true.
            GARVEDOR.MobileApp.Eventos.Services.ChatServices.ListMessages.CollectionChanged += (s, e) => naThreadUi.Enqueue(System.Threading.SynchronizationContext.Current is Host.LacoUi);

            // The app connected to the hub when the feed opened; a slow machine may still be at it.
            for (int i = 0; i < 50 && GARVEDOR.MobileApp.Eventos.Services.ChatServices.Connection.State != ConnectionState.Connected; i++)
            {
                System.Threading.Thread.Sleep(100);
                c.Esperar();
            }
            // The sent message must reach the server store and arrive at the friend's hub within
            // five seconds, prefixed with the sender's email.
            c.Digitar("Digite aqui sua mensagem", "Oi Bruno!");
            c.Tocar("ic_send.png");
            Assert.Contains("Oi Bruno!", c.Tela);
            Assert.Equal("Oi Bruno!", Loja.mensagens.Last().dsMensagem);
            Assert.True(recebidas.TryTake(out var chegou, 5000));
            Assert.Equal("ana@exemplo.com: Oi Bruno!", chegou);

            // A live message from another friend is not the open chat's.
            using (var davi = new HubConnection(c.Api.TrimEnd('/') + "/np/eventos/chatmobile"))
            {
                // A third user sends a message while this chat is open, and it must not appear in
                // it; the using block closes that connection before the friend sends.
                davi.Headers.Add("dsEmail", "davi@exemplo.com");
                var hubDavi = davi.CreateHubProxy("ChatHub");
                davi.Start().Wait();
                hubDavi.Invoke("SendChatMessage", "ana@exemplo.com", "Oi, sou o Davi").Wait();
            }
            hub.Invoke("SendChatMessage", "ana@exemplo.com", "Olá Ana, ao vivo").Wait();
            // Polls until the friend's live message shows, then checks that it shows exactly once
            // and that the third user's message never appeared.
            for (int i = 0; i < 50 && !c.Tela.Contains("Olá Ana, ao vivo"); i++)
            {
                System.Threading.Thread.Sleep(100);
                c.Esperar();
            }
            Assert.Equal(1, Contar(c.Tela, "Olá Ana, ao vivo"));
            Assert.DoesNotContain("Oi, sou o Davi", c.Tela);
            Assert.DoesNotContain(false, naThreadUi);

            // Copiar from the long-press options logs the copied text in Saida.
            c.Fazer($"long {c.N("Oi Bruno!")}");
            c.Tocar("Copiar");
            Assert.Contains(">> copiado: Oi Bruno!", c.Saida);
            // Deleting a message leaves a placeholder on screen and marks the row removida in the
            // store, where the row remains.
            c.Fazer($"long {c.N("Mensagem 20")}");
            c.Tocar("Apagar");
            Assert.Contains(">> toast: Mensagem apagada", c.Saida);
            Assert.Contains("Mensagem apagada...", c.Tela);
            Assert.DoesNotContain("Mensagem 20", c.Tela);
            Assert.True(Loja.mensagens.Single(m => m.id == 20).removida);
        }
    }
}
