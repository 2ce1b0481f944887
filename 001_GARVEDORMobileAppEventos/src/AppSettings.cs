/*
 * Static settings shared across the app: the web API base address, pt-BR casing rules and the
 * navigation page.
 */
using System.Globalization;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos
{
  public static class AppSettings
  {
    public static string WebApiUrl { get; set; } = "https://webapi.example";
    public static TextInfo myTI { get; set; } = new CultureInfo("pt-BR", false).TextInfo;

    public static NavigationPage Navigator { get; internal set; }
  }
}
