/*
 * Frame with plain StartColor and EndColor properties, not bindable ones.
 */
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos
{
  public class GradientColorFrame : Frame
  {
    public Color StartColor { get; set; }

    public Color EndColor { get; set; }
  }
}
