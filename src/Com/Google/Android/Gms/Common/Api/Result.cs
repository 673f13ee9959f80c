/*
 * Declares a result type that reports its outcome through getStatus.
 */
using UnityEngine;
using net.sf.jni4net;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api {
	public interface Result {
		global::Com.Google.Android.Gms.Common.Api.Status getStatus();
	}
}
