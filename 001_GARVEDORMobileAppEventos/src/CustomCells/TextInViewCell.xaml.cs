/*
 * Code-behind for a list cell whose layout is compiled from XAML; Preserve keeps its members when
 * the linker strips unused code.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.CustomCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class TextInViewCell : ViewCell
    {
        public TextInViewCell()
        {
            InitializeComponent();
        }
    }
}
