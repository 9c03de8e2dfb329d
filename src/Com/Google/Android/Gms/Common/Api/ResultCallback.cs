namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// A listener to be attached to a PendingResult. If the PendingResult is
	/// already available, the listener will be called immediately upon
	/// registration.
	/// </summary>
	public interface ResultCallback<R> where R : Com.Google.Android.Gms.Common.Api.Result
	{
		/// <summary>
		/// Called when the result has become available.
		/// </summary>
		/// <param name="arg_Result_1">The result that became available.</param>
		void onResult(R arg_Result_1);
	}
}
