namespace ChartboostSDK
{
	/**
	 * The behavior against a forwarded tap on a view. Forwarding a tap kills it press/highlight state on the view.
	 * @see <http://developer.android.com/reference/android/view/GestureDetector.html#onTouchEvent%28android.view.MotionEvent%29>
	 * 
	 * - `Ignore` - No events are sent for touches that might have triggered status bar reveal.
	 * - `RespectButtons` - `ACTION_DOWN`s that push the on-screen navigation buttons into reveal are sent, but not events that might have triggered a status bar reveal. **Warning!** This may cause legitimate touches to seem cancelled.
	 * - `Respect` - All down events are sent. **Warning!** This will break status-bar reveal entirely.
	 */
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// No explicit values, so Ignore is 0 and also the default, RespectButtons is 1 and Respect
		/// is 2. Reordering the members changes these values.
		/// </summary>
		Ignore,
		RespectButtons,
		Respect
	}
}
