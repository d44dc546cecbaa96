// Stand-in for the maker's Zenvitor.Common library (not available): the recorder names its namespace
// Zenvitor.Common only in a using directive (NormalCustomResTable.cs) and calls nothing from it.
// This empty type only makes the namespace exist so that the using directive compiles.
namespace Zenvitor.Common
{
    public static class CommonNamespace
    {
    }
}
