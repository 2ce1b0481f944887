using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Models
{
    /// <summary>
    /// The user's certificates in one event: the event's own, null while it is not issued, and
    /// one per workshop attended.
    /// </summary>
    public class DadosMobileCertificado
    {
        public int? idGeracaoParticipanteEvento { get; set; }
        public List<DadosMobileCertificadoOficina> lstOficinasCertificados { get; set; }
    }

    /// <summary>
    /// A workshop's certificate, viewed in CertificadoView or downloaded to be shared.
    /// </summary>
    public class DadosMobileCertificadoOficina
    {
        public int idGeracaoParticipante { get; set; }
        public string nmOficina { get; set; }
        public string nmProfessor { get; set; }

        public async void ActionVisualizarCertificado()
        {
            await AppSettings.Navigator.PushAsync(new Views.CertificadoView(idGeracaoParticipante, "Visualizar"));
        }

        /// <summary>
        /// CertificadosView shares the saved file when the download ends.
        /// </summary>
        public async void ActionBaixarCertificado()
        {
            var url = await DependencyService.Get<Interfaces.ICertificadosService>().GetUrlCertificado(idGeracaoParticipante);
            if (!string.IsNullOrEmpty(url))
            {
                DependencyService.Get<Interfaces.IDownloader>().DownloadFile(url, "CertificadoOficina.pdf");
            }
        }

        public ICommand CmdVisualizarCertificado
        {
            get
            {
                return new Command(ActionVisualizarCertificado);
            }
        }

        public ICommand CmdBaixarCertificado
        {
            get
            {
                return new Command(ActionBaixarCertificado);
            }
        }
    }
}
