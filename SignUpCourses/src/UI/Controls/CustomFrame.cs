using Xamarin.Forms;

namespace SignUpCourses.UI.Controls
{
	/// <summary>
	/// Represents a Frame model with default settings
	/// </summary>
	public class CustomFrame : Frame
	{
	
		/// <summary>
		/// BorderRadius for the CustomFrame control
		/// </summary>
		public static readonly BindableProperty BorderRadiusProperty = BindableProperty.Create("BorderRadius", typeof(int), typeof(CustomFrame), 5, BindingMode.OneWay);
		
		
		/// <summary>
		/// OutlineColor for the CustomFrame control
		/// </summary>
		public static readonly BindableProperty OutlineColorProperty = BindableProperty.Create("OutlineColor", typeof(Color), typeof(CustomFrame), Color.Default, BindingMode.OneWay);
		
	
		
		/// <summary>
		/// BorderWidth for the CustomFrame control
		/// </summary>
		public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create("BorderWidth", typeof(int), typeof(CustomFrame), 2, BindingMode.OneWay);
		

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="CustomFrame"/> class.
		/// </summary>
		public CustomFrame()		 	
		{
            // A Size converts to a Thickness using width for left and right and height for top and
            // bottom, giving 20 on every side.
            Padding = new Size(20, 20);
            // Set in the constructor, so any BackgroundColor assigned later in markup or code
            // replaces it.
            this.BackgroundColor = Color.White;
		}
		#endregion

		/// <summary>
		/// Gets or sets the width of the border.
		/// </summary>
		public int BorderWidth { 
			// Defaults to 2; BorderRadius defaults to 5 and OutlineColor to Color.Default.
			get { return (int)GetValue(BorderWidthProperty);} 
			set { SetValue(BorderWidthProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets the color of the outline.
		/// </summary>
		public Color OutlineColor {
			get { return (Color)GetValue(OutlineColorProperty);} 
			set { SetValue(OutlineColorProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets the border radius.
		/// </summary>
		public int BorderRadius {
			get { return (int)GetValue(BorderRadiusProperty);} 
			set { SetValue(BorderRadiusProperty, value); }
		}
	}
}
