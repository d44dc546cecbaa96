// Stand-in for the maker's Zenvitor.CommUtilities library (not available): the recorder names its namespace
// Zenvitor.CommUtilities.Up only in a using directive (SignUpTipForm.cs) and calls nothing from it.
// This empty type only makes the namespace exist so that the using directive compiles.
namespace Zenvitor.CommUtilities.Up
{
    public static class UpNamespace
    {
    }
}
