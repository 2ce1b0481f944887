using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Renderers
{
    /// <summary>
    /// Holds a view that the user zooms with two fingers, from 1x up to 4x, around the point
    /// between them; the content is kept inside the container's bounds.
    /// </summary>
    public class PinchToZoomContainer : ContentView
    {
        double escalaAtual = 1;
        double escalaInicial = 1;
        double deslocamentoX;
        double deslocamentoY;

        public PinchToZoomContainer()
        {
            var pinca = new PinchGestureRecognizer();
            pinca.PinchUpdated += AoPincar;
            GestureRecognizers.Add(pinca);
        }

        void AoPincar(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (e.Status == GestureStatus.Started)
            {
                escalaInicial = Content.Scale;
                Content.AnchorX = 0;
                Content.AnchorY = 0;
            }
            else if (e.Status == GestureStatus.Running)
            {
                escalaAtual = (escalaAtual + (e.Scale - 1) * escalaInicial).Clamp(1, 4);

                // The pinch origin, in the content's own coordinates.
                double origemX = (e.ScaleOrigin.X * Width - deslocamentoX) / Content.Width * escalaInicial;
                double origemY = (e.ScaleOrigin.Y * Height - deslocamentoY) / Content.Height * escalaInicial;
                double alvoX = deslocamentoX - (origemX * Content.Width) * (escalaAtual - escalaInicial);
                double alvoY = deslocamentoY - (origemY * Content.Height) * (escalaAtual - escalaInicial);

                Content.TranslationX = alvoX.Clamp(-Content.Width * (escalaAtual - 1), 0);
                Content.TranslationY = alvoY.Clamp(-Content.Height * (escalaAtual - 1), 0);
                Content.Scale = escalaAtual;
            }
            else if (e.Status == GestureStatus.Completed)
            {
                deslocamentoX = Content.TranslationX;
                deslocamentoY = Content.TranslationY;
            }
        }
    }
}
