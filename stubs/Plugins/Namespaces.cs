// Stand-ins for plug-in and engine namespaces that scripts import but take nothing from, and for the
// Play services Status type named by the Result interface.
namespace Sirenix.OdinInspector { }
namespace Sirenix.Serialization { }
namespace net.sf.jni4net { }
namespace DataModel { }
namespace UnityEngine.Networking { }
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.SocialPlatforms.GameCenter { }

namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>Play services' result status.</summary>
    public class Status { }
}
