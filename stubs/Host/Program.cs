// The phone's console: starts the app in the host stand-in and takes the person's commands.
// Usage: Host [--api URL] [--dados PASTA] [--offline]
//   --api    the Web API's address (or GARVEDOR_WEBAPI_URL), e.g. the stand-in server on this machine
//   --dados  the phone's data folder (or GARVEDOR_DADOS; default ./dados-host)
using System;
using System.IO;
using Host;

string api = Environment.GetEnvironmentVariable("GARVEDOR_WEBAPI_URL");
string dados = Environment.GetEnvironmentVariable("GARVEDOR_DADOS") ?? "dados-host";
bool online = true;
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--api" && i + 1 < args.Length) api = args[++i];
    else if (args[i] == "--dados" && i + 1 < args.Length) dados = args[++i];
    else if (args[i] == "--offline") online = false;
}
if (string.IsNullOrEmpty(api))
{
    Console.Error.WriteLine("informe o endereço da Web API: --api http://127.0.0.1:5080 (ou GARVEDOR_WEBAPI_URL)");
    return 2;
}

var telefone = new Telefone(Console.WriteLine, pergunta =>
{
    Console.Write($"?? {pergunta}: ");
    return Console.ReadLine();
});
telefone.Iniciar(api.TrimEnd('/'), Path.GetFullPath(dados), online);
Console.WriteLine(Telefone.Ajuda);
while (true)
{
    Console.WriteLine();
    Console.Write(telefone.Tela());
    Console.Write("> ");
    var comando = Console.ReadLine();
    if (comando == null || comando.Trim() == "quit")
        return 0;
    try
    {
        telefone.Executar(comando);
    }
    catch (Exception e)
    {
        Console.WriteLine(e.Message);
    }
}
