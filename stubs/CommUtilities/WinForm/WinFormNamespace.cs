// Stand-in for the maker's Zenvitor.CommUtilities library (not available): the recorder names its namespace
// Zenvitor.CommUtilities.WinForm only in a using directive (RecConfirmForm.cs) and calls nothing from it.
// This empty type only makes the namespace exist so that the using directive compiles.
namespace Zenvitor.CommUtilities.WinForm
{
    public static class WinFormNamespace
    {
    }
}
