using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Renderers
{
    /// <summary>
    /// An Editor that grows with its text.
    /// </summary>
    public class ExpandableEditor : Editor
    {
        public ExpandableEditor()
        {
            AutoSize = EditorAutoSizeOption.TextChanges;
        }
    }
}
