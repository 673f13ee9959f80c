/// <summary>
/// Contract for checking whether camera permission is granted and for requesting it.
/// </summary>
public interface IPermissionProvider
{
	bool CheckCameraPermission();
	void RequestCameraPermission();
}
