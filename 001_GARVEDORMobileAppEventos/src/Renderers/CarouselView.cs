/*
 * Declares an event handler delegate that takes a sender and plain EventArgs.
 */
using GARVEDOR.MobileApp.Eventos.Models;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Renderers
{
    public delegate void DataUpdateEventHandler(object sender, System.EventArgs e);
}
