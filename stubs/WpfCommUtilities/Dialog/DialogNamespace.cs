// Stand-in for the maker's Zenvitor.WpfCommUtilities library (not available): the recorder names its namespace
// Zenvitor.WpfCommUtilities.Dialog only in a using directive (RegisterMgr.cs) and calls nothing from it.
// This empty type only makes the namespace exist so that the using directive compiles.
namespace Zenvitor.WpfCommUtilities.Dialog
{
    public static class DialogNamespace
    {
    }
}
