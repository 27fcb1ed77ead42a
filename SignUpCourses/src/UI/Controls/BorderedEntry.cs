/*
 * Subclasses Entry with no added members, giving a separate type.
 */
using Xamarin.Forms;

namespace SignUpCourses.UI.Controls
{
	public class BorderedEntry : Entry
	{
		
	}
}
