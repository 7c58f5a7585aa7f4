// Namespaces that files import but take nothing from; each holds one unused type so the
// using directives resolve.
namespace SDK
{
    internal static class SDKNamespace { }
}

namespace Lib
{
    internal static class LibNamespace { }
}

namespace Games.GlobeDefine
{
    internal static class GlobeDefineNamespace { }
}

namespace Common
{
    internal static class CommonNamespace { }
}

namespace CfgData
{
    internal static class CfgDataNamespace { }
}
