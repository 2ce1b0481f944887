namespace GARVEDOR.MobileApp.Eventos.Models
{
    /// <summary>
    /// A file chosen on the device: its name and its bytes.
    /// </summary>
    public class Arquivo
    {
        public string NomeDocumento { get; set; }
        public byte[] ArrayDocumento { get; set; }
    }
}
