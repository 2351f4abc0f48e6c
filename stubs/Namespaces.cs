// Stand-ins for the namespaces that the game's scripts only name in a `using` (audio, pooling,
// events, ads and scene management packages whose types they never call).
namespace Easy.Events { }
namespace Easy.Events.Goodies { }
namespace plyPool { }
namespace MyBox { }
namespace DarkTonic.MasterAudio { }
namespace UnityEngine.Advertisements { }
namespace ChartboostSDK { }
namespace UnityEngine.SceneManagement { }
