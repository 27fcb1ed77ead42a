/*
 * Adds two bindable strings to the standard Switch, TextOn and TextOff, which default to "ON" and
 * "OFF"; this code only stores them and draws nothing itself.
 */
using Xamarin.Forms;

namespace SignUpCourses.UI.Controls
{
	public class CustomSwitch : Switch
	{
		public static readonly BindableProperty TextOnProperty =
            BindableProperty.Create<CustomSwitch, string>(p => p.TextOn, "ON", BindingMode.OneWay);

		public static readonly BindableProperty TextOffProperty =
			BindableProperty.Create<CustomSwitch, string>(p => p.TextOff, "OFF", BindingMode.OneWay);

		public string TextOn
		{
			get { return (string)GetValue (TextOnProperty); }
			set { SetValue (TextOnProperty, value); }
		}

		public string TextOff
		{
			get { return (string)GetValue (TextOffProperty); }
			set { SetValue (TextOffProperty, value); }
		}
	}
}
