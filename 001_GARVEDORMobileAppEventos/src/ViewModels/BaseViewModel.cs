/*
 * Base for view models that bind a page title and a busy flag. Each setter raises PropertyChanged
 * even when the value is unchanged. Derived view models check IsBusy to refuse overlapping calls.
 */
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.ViewModels
{
    public class BaseViewModel : BindableObject
    {
        private string _isTitle;

        private bool _isBusy;

        public string IsTitle
        {
            get
            {
                return _isTitle;
            }
            set
            {
                _isTitle = value;
                OnPropertyChanged("IsTitle");
            }
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }
    }
}
