/*
 * Starts the app by loading the XAML resources, locking the screen to portrait, setting Brazilian
 * Portuguese as this thread's culture, starting push services, registering each service class with
 * DependencyService and finally showing the splash page. The services are registered before the
 * splash page is created, so any lookup made while that page is built can find them.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using GARVEDOR.MobileApp.Eventos.Services;
using GARVEDOR.MobileApp.Eventos.Views;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class App : Application
  {
    public static double ScreenWidth;
    public static double ScreenHeight;

    public App()
    {
      // This must run first, so that Resources already holds the XAML entries the loop below
      // converts.
      InitializeComponent();
      // The pages built in code cast these fonts to string, so each one given per platform is
      // kept as this platform's name.
      foreach (var chave in Resources.Keys.ToList())
        if (Resources[chave] is OnPlatform<string> fonte)
          Resources[chave] = (string)fonte;
      CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
      // Only the current thread's culture changes, so number and date formatting done on other
      // threads keeps the device default.
      Thread.CurrentThread.CurrentCulture = new CultureInfo("PT-BR");

      PushServices.IniciarServicoPush();

      // Each type is mapped to itself, and DependencyService.Get returns one shared instance of it
      // by default.
      DependencyService.Register<RequestService>();
      DependencyService.Register<LoginService>();
      DependencyService.Register<EventosService>();
      DependencyService.Register<HomeLogadoService>();
      DependencyService.Register<PassaporteService>();
      DependencyService.Register<MapaEventoService>();
      DependencyService.Register<AgendaService>();
      DependencyService.Register<MateriaisService>();
      DependencyService.Register<AnotacoesService>();
      DependencyService.Register<PalestrantesService>();
      DependencyService.Register<NotificacoesService>();
      DependencyService.Register<FeedService>();
      DependencyService.Register<AvaliacoesService>();
      DependencyService.Register<CertificadosService>();
      DependencyService.Register<ConsultorService>();
      DependencyService.Register<OneSignalService>();
      DependencyService.Register<Downloader>();

      // The splash page is shown only after every setup step above has run.
      Current.MainPage = new SplashView();
    }

    protected override void OnStart()
    {
    }

    protected override void OnSleep()
    {
    }

    protected override void OnResume()
    {
    }
  }
}
