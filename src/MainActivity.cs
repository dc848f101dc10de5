/*
 * Declares an Android activity whose behaviour all comes from Activity.
 */
using Android.App;

namespace Lannonor
{
	[Activity]
	public class MainActivity : Activity
	{
	}
}
