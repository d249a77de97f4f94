// Stand-in for the DSkin UI library: namespaces the program names in using lines but takes no
// type from.
namespace DSkin
{
    internal static class Namespace { }
}

namespace DSkin.Win32
{
    internal static class Namespace { }
}
