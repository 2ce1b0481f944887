/*
 * Renders a bindable sequence as stacked child views, with no virtualization. Setting ItemsSource
 * moves the change subscription from the old collection to the new one and then rebuilds. Setting
 * ItemTemplate, or any change event from the current collection, also rebuilds every child from
 * scratch.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Renderers
{
    /// <summary>
    /// A StackLayout that shows one child per item of ItemsSource, built from ItemTemplate with the
    /// item as its binding context, and rebuilt when the items change.
    /// </summary>
    public class RepeaterView : StackLayout
    {
        /// <summary>
        /// The callback runs for each new value, including null, so an observable collection that
        /// has been replaced stops triggering rebuilds of this view.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView),
                propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).TrocarItens(oldValue, newValue));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView),
                propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Preencher());

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        void TrocarItens(object antigos, object novos)
        {
            // Unsubscribing stops a discarded collection from keeping this view alive and from
            // rebuilding it later.
            if (antigos is INotifyCollectionChanged colecaoAntiga)
                colecaoAntiga.CollectionChanged -= AoMudarItens;
            if (novos is INotifyCollectionChanged colecaoNova)
                colecaoNova.CollectionChanged += AoMudarItens;
            Preencher();
        }

        void AoMudarItens(object sender, NotifyCollectionChangedEventArgs e) => Preencher();

        void Preencher()
        {
            // Clearing first means a null source or template leaves the view empty. Every rebuild
            // recreates all children, so a one-item change still costs work in proportion to the
            // whole list.
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                // The result is cast to View, so the template's root must be a View; a cell-based
                // template would throw InvalidCastException here.
                var filho = (View)ItemTemplate.CreateContent();
                filho.BindingContext = item;
                Children.Add(filho);
            }
        }
    }
}
