// Stand-in for the maker's Zenvitor.AccountManager library (not available): the recorder names its namespace
// Zenvitor.AccountManager.Services only in a using directive (FreeRecorder.cs) and calls nothing from it,
// so nothing here signs in, pays or passes a trial check.
// This empty type only makes the namespace exist so that the using directive compiles.
namespace Zenvitor.AccountManager.Services
{
    public static class ServicesNamespace
    {
    }
}
