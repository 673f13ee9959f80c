/*
 * Callback contract that receives a finished result whose type implements Result.
 */
using UnityEngine;
using net.sf.jni4net;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api {
	public interface ResultCallback<R> where R : Result {
		void onResult(R arg_Result_1);
	}
}
