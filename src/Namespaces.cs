// Namespaces that scripts import but take nothing from. An empty namespace is visible only inside its own assembly, so
// the plug-ins' ones (Facebook, GameAnalytics, SimpleJSON, SA) are declared here too rather than in stubs/Plugins.
// The actions' [Tooltip] is the engine's: PlayMaker defines none, and this alias serves the files that do not import
// UnityEngine.
global using TooltipAttribute = UnityEngine.TooltipAttribute;

namespace ClientAppSender { }
namespace GalriVo.Content { }
namespace GalriVo.Foundations { }
namespace GalriVo.IO { }
namespace GalriVo.Inverse.GameContent { }
namespace GalriVo.Network { }
namespace GalriVo.PublishingConfiguration { }
namespace GalriVo.Trial { }
namespace GalriVo.UI { }
namespace GameUtility { }
namespace InverseServerPacket { }
namespace SSUI { }
namespace SampleClassLibrary { }
namespace SerializableDynamicObject { }
namespace ServerResponsePacket { }
namespace ServerSchema { }
namespace Shared { }
namespace ZalvaTo.ResourceManager { }

namespace Facebook.Unity { }
namespace GameAnalyticsSDK { }
namespace SimpleJSON { }
namespace SA.Common.Pattern { }
