/*
 * Callback whose argument is constrained to Result, so onResult can call getStatus.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	public interface ResultCallback<R> where R : Result
	{
		void onResult(R arg_Result_1);
	}
}
