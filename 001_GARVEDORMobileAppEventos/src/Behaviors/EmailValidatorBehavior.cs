/*
 * Colors an Entry's text red while it does not look like an email address and back to the default
 * color once it does; empty or null text counts as invalid.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Behaviors {
	public class EmailValidatorBehavior : Behavior<Entry> {
		const string emailRegex = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";

		protected override void OnAttachedTo (Entry entry) {
			entry.TextChanged += OnEntryTextChanged;
			base.OnAttachedTo (entry);
		}

		protected override void OnDetachingFrom (Entry entry) {
			entry.TextChanged -= OnEntryTextChanged;
			base.OnDetachingFrom (entry);
		}

		void OnEntryTextChanged (object sender, TextChangedEventArgs args) {
			// Like NumericValidationBehavior, this only recolors the entry and never rejects input.
			bool isValid = Regex.IsMatch (args.NewTextValue ?? "", emailRegex);
			((Entry)sender).TextColor = isValid ? Color.Default : Color.Red;
		}
	}
}
