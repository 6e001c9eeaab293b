// Stand-in: namespaces that the game's scripts only import with `using` and take nothing from
// (Unity plug-ins, SDKs and the studio's own libraries that are not here). Each is empty.
namespace Garrovan { }
namespace Common { }
namespace BoardGame { }
namespace Dou { }
namespace Homework { }
namespace LitFramework { }
namespace SDK { }
namespace SUIFW { }
namespace Utils { }
namespace DG { }
namespace DG.DOTweenPro { }
namespace DG.Tweening.Core { }
namespace DG.Tweening.Plugins.Options { }
namespace DarkTonic.MasterAudio { }
namespace cn.sharesdk.unity3d { }
namespace SuperScrollView { }
namespace Excel { }
namespace JetBrains.Annotations { }
namespace UnityEngine.Networking { }
namespace UnityEngine.Video { }
