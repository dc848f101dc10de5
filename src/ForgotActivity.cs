/*
 * Declares an Android activity that adds no behaviour of its own.
 */
using Android.App;

namespace Lannonor
{
	[Activity]
	public class ForgotActivity : Activity
	{
	}
}
