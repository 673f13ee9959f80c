// Stand-in for Unity's AndroidJavaObject, the bridge to the phone's Java side. The only Java class
// the game creates is its camera permission activity: CheckCameraPermission answers the device's
// camera permission, RequestCameraPermission sets it to the answer the phone's dialog gives.
using System;
using UnityHost;

namespace UnityEngine
{
    public sealed class AndroidJavaObject : IDisposable
    {
        private const string PERMISSION_CLASS = "goldrush.discovery.permissionprovider.MainActivity";

        public AndroidJavaObject(string className, params object[] args)
        {
            if (className != PERMISSION_CLASS) throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        private bool _disposed;

        public T Call<T>(string methodName, params object[] args)
        {
            if (_disposed) throw new ObjectDisposedException(PERMISSION_CLASS);
            if (methodName != "CheckCameraPermission") throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            return (T)(object)Device.CameraPermission;
        }

        public void Call(string methodName, params object[] args)
        {
            if (_disposed) throw new ObjectDisposedException(PERMISSION_CLASS);
            if (methodName != "RequestCameraPermission") throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            Device.CameraPermission = Device.PermissionAnswer;
        }

        public void Dispose() { _disposed = true; }
    }
}
