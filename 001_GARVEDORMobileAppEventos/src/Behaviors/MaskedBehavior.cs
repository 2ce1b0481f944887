/*
 * Keeps an attached Entry's text in the shape of Mask while the user types. Setting Mask maps each
 * non-'X' index to its literal character, and each TextChanged event then trims overlong input and
 * inserts any missing literals.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Behaviors {
	public class MaskedBehavior : Behavior<Entry> {
		string _mask = "";
		IDictionary<int, char> _positions;

		public string Mask {
			get {
				return _mask;
			}
			set {
				_mask = value;
				SetPositions();
			}
		}

		protected override void OnAttachedTo (Entry entry) {
			entry.TextChanged += OnEntryTextChanged;
			base.OnAttachedTo (entry);
		}

		protected override void OnDetachingFrom (Entry entry) {
			entry.TextChanged -= OnEntryTextChanged;
			base.OnDetachingFrom (entry);
		}

		void SetPositions () {
			if (string.IsNullOrEmpty (Mask)) {
				_positions = null;
				return;
			}

			var dict = new Dictionary<int, char> ();
			for (var i = 0; i < Mask.Length; i++) {
				if (Mask[i] == 'X')
					continue;

				dict.Add (i, Mask[i]);
			}
			_positions = dict;
		}

		void OnEntryTextChanged (object sender, TextChangedEventArgs args) {
			var entry = sender as Entry;
			var text = entry.Text;

			if (string.IsNullOrWhiteSpace (text) || _positions == null)
				return;

			if (text.Length > _mask.Length) {
				entry.Text = text.Remove (text.Length - 1);
				return;
			}

			foreach (var position in _positions) {
				// A literal is inserted only once the text reaches its index: with mask "XX-XX",
				// "12" is left alone while "123" becomes "12-3".
				if (text.Length < position.Key + 1)
					continue;

				var currentChar = position.Value.ToString ();

				if (text.Substring (position.Key, 1) != currentChar)
					text = text.Insert (position.Key, currentChar);
			}

			// The text is assigned only when it changed, so the TextChanged event raised by that
			// assignment does not loop.
			if (entry.Text != text)
				entry.Text = text;
		}
	}
}
