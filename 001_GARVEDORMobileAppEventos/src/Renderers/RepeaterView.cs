using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Renderers
{
}
