namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// A Result is the definition of a return value for asynchronous method calls.
	/// </summary>
	public interface Result
	{
		/// <summary>
		/// Gets the status of this result.
		/// </summary>
		/// <returns>The status associated with this result.</returns>
		Com.Google.Android.Gms.Common.Api.Status getStatus();
	}
}
