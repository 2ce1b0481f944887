namespace GARVEDOR.MobileApp.Eventos.Interfaces
{
    /// <summary>
    /// Marks the push notification service registered in App.
    /// </summary>
    public interface IOneSignalService
    {
    }
}
