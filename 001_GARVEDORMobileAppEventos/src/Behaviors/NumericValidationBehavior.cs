/*
 * Turns an attached Entry's text red whenever the new text does not parse as a double, and back to
 * the default colour otherwise.
 */
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Behaviors {
	public class NumericValidationBehavior : Behavior<Entry> {
		protected override void OnAttachedTo (Entry entry) {
			entry.TextChanged += OnEntryTextChanged;
			base.OnAttachedTo (entry);
		}

		protected override void OnDetachingFrom (Entry entry) {
			entry.TextChanged -= OnEntryTextChanged;
			base.OnDetachingFrom (entry);
		}

		void OnEntryTextChanged (object sender, TextChangedEventArgs args) {
			double result;
			// Empty text also fails to parse and turns red, and parsing follows the current
			// culture.
			bool isValid = double.TryParse (args.NewTextValue, out result);
			((Entry)sender).TextColor = isValid ? Color.Default : Color.Red;
		}
	}
}
