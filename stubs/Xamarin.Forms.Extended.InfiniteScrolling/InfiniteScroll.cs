// Stand-in for the Xamarin.Forms.Extended.InfiniteScrolling package (not served here): a list
// that loads its next page on demand, and the ListView behaviour that asks for that page when
// the last row appears.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.Extended
{
    public interface IInfiniteScrollLoader
    {
        Task LoadMoreAsync();
    }

    public class InfiniteScrollCollection<T> : ObservableCollection<T>, IInfiniteScrollLoader
    {
        bool carregando;

        public Func<Task<IEnumerable<T>>> OnLoadMore { get; set; }

        /// <summary>Appends what OnLoadMore returns; one load at a time.</summary>
        public async Task LoadMoreAsync()
        {
            if (carregando || OnLoadMore == null)
                return;
            carregando = true;
            try
            {
                var items = await OnLoadMore();
                if (items != null)
                    AddRange(items);
            }
            finally
            {
                carregando = false;
            }
        }

        /// <summary>Adds the items with one Reset notice, as an ObservableRangeCollection does.</summary>
        public void AddRange(IEnumerable<T> items)
        {
            var novos = items.ToList();
            if (novos.Count == 0)
                return;
            CheckReentrancy();
            foreach (var item in novos)
                Items.Add(item);
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    public class InfiniteScrollBehavior : Behavior<ListView>
    {
        public static readonly BindableProperty IsLoadingMoreProperty =
            BindableProperty.Create(nameof(IsLoadingMore), typeof(bool), typeof(InfiniteScrollBehavior), false);

        public bool IsLoadingMore
        {
            get => (bool)GetValue(IsLoadingMoreProperty);
            set => SetValue(IsLoadingMoreProperty, value);
        }

        ListView lista;

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            lista = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += AoMudarContexto;
            bindable.ItemAppearing += AoAparecerItem;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.BindingContextChanged -= AoMudarContexto;
            bindable.ItemAppearing -= AoAparecerItem;
            lista = null;
            base.OnDetachingFrom(bindable);
        }

        void AoMudarContexto(object sender, EventArgs e) => BindingContext = lista.BindingContext;

        async void AoAparecerItem(object sender, ItemVisibilityEventArgs e)
        {
            if (IsLoadingMore || !(lista.ItemsSource is IList itens) || itens.Count == 0)
                return;
            if (!Equals(e.Item, itens[itens.Count - 1]))
                return;
            if (itens is IInfiniteScrollLoader carregador)
                await carregador.LoadMoreAsync();
        }
    }
}
