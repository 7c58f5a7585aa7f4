// Stands in for namespaces that src only imports with `using` (MiniJSON, JsonFx.Json, com.ootii.Messages, TLPLib.Android); nothing in them is used.
namespace MiniJSON { internal static class MiniJsonNamespaceMarker { } }
namespace JsonFx.Json { internal static class JsonFxNamespaceMarker { } }
namespace com.ootii.Messages { internal static class OotiiMessagesNamespaceMarker { } }
namespace com.tinylabproductions.TLPLib.Android { internal static class TLPLibAndroidNamespaceMarker { } }
