// The phone's side of the device stand-ins in this folder: what the person supplies (the text a
// QR in front of the camera holds, a photo file) and what the phone shows outside the app's pages
// (toasts, shares, the clipboard, opened links, photo views). The host stand-in answers these on
// its console; a test sets them to its own functions.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Stubs
{
    public static class Aparelho
    {
        /// <summary>Asks the person for an input; null means they cancelled.</summary>
        public static Func<string, Task<string>> Perguntar { get; set; } = _ => Task.FromResult<string>(null);

        /// <summary>Shows something outside the app's pages: a kind ("toast", "share"...) and its text.</summary>
        public static Action<string, string> Mostrar { get; set; } = (tipo, texto) => { };

        /// <summary>Whether the phone has internet access.</summary>
        public static bool Online { get; set; } = true;

        /// <summary>The folder of the app's own data on this phone.</summary>
        public static string PastaDados { get; set; } = Path.Combine(Path.GetTempPath(), "garvedor-app");

        /// <summary>An id made once for this install and kept in its data folder.</summary>
        public static string IdInstalacao
        {
            get
            {
                Directory.CreateDirectory(PastaDados);
                var arquivo = Path.Combine(PastaDados, "install-id");
                if (!File.Exists(arquivo))
                    File.WriteAllText(arquivo, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(arquivo).Trim();
            }
        }
    }
}
