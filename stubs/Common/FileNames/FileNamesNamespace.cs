// Stand-in for the maker's Zenvitor.Common library (not available): the recorder names its namespace
// Zenvitor.Common.FileNames only in a using directive (FreeRecorder.cs) and calls nothing from it.
// This empty type only makes the namespace exist so that the using directive compiles.
namespace Zenvitor.Common.FileNames
{
    public static class FileNamesNamespace
    {
    }
}
