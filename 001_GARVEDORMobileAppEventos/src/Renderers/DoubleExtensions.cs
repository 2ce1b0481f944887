/*
 * Limits a double to the range min to max, e.g. 12 with 0 and 10 gives 10.
 */
using System;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Renderers
{
    public static class DoubleExtensions
    {
        public static double Clamp(this double self, double min, double max)
        {
            return Math.Min(max, Math.Max(self, min));
        }
    }
}
