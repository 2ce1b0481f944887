/*
 * Shows a grouped agenda list. Each time the page appears it loads the groups through its view
 * model and clears the busy flag. It then polls every 0.3 seconds until the groups are set, and
 * scrolls to the group dated today. If loading throws, the page is popped off the navigator's
 * stack.
 */
using System;
using System.Linq;
using GARVEDOR.MobileApp.Eventos.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVEDOR.MobileApp.Eventos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaView : ContentPage
    {
        readonly AgendaViewModel ViewModel;

        public AgendaView()
        {
            InitializeComponent();
            // One view model instance serves as both the field and the binding source, so property
            // changes made here reach the bound controls.
            BindingContext = ViewModel = new AgendaViewModel();
            // The page starts busy; OnAppearing clears the flag after the load returns.
            ViewModel.IsBusy = true;

            if (Device.RuntimePlatform == "Android")
            {
                StkNavigationCenter.Padding = new Thickness(0, 0, 45, 0);
            }
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            try
            {                
                ViewModel.IsAgendaItems = await ViewModel.GetAgendaParticipanteAsync(true);
                ViewModel.IsBusy = false;

                // Returning true keeps the timer firing, so it keeps polling until the groups are
                // non-null.
                Device.StartTimer(TimeSpan.FromSeconds(.3), () =>
                {
                    if (ViewModel.IsAgendaItems != null)
                    {                        
                        var currentIndex = 0;
                        for (int i = 0; i < ViewModel.IsAgendaItems.Count(); i++)
                        {
                            var groupTitle = ViewModel.IsAgendaItems.ElementAt(i).Data.ToString("dd/MM/yyyy");

                            var currentData = DateTime.Now.ToString("dd/MM/yyyy");

                            // The last group dated today wins. If that group is at index 0, or
                            // none matches, currentIndex stays 0 and no scroll happens.
                            if (groupTitle == currentData)
                            {
                                currentIndex = i;
                            }
                        }

                        if (currentIndex != 0)
                        {
                            // The target group must hold at least one item, since its first item
                            // is the scroll target.
                            ListaAgenda.ScrollTo(ViewModel.IsAgendaItems[currentIndex][0], ViewModel.IsAgendaItems[currentIndex], ScrollToPosition.Start, true);
                        }
                        
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                });
            }
            catch
            {
                await AppSettings.Navigator.Navigation.PopAsync();
            }
        }

        private void ListaAgenda_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting the selection back to null leaves no row highlighted.
            ListaAgenda.SelectedItem = null;
        }
    }
}
