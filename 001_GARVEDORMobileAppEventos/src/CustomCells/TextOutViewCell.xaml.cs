/*
 * Code-behind for a list cell whose layout comes from its paired XAML, compiled at build time,
 * with Preserve keeping its members from being stripped by the linker.
 */
using GARVEDOR.MobileApp.Eventos.Renderers;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.CustomCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class TextOutViewCell : ViewCell
    {
        public TextOutViewCell()
        {
            InitializeComponent();
        }
    }
}
