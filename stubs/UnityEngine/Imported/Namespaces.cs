// Engine stand-in: namespaces the scripts only import.
namespace UnityEngine.Assertions { class Imported { } }
namespace UnityEngine.Serialization { class Imported { } }
