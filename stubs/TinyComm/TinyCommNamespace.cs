// Stand-in for the maker's TinyComm (usage statistics) library (not available): the recorder names its namespace
// TinyComm only in a using directive (BehaviorStatistics.cs) and calls nothing from it, so nothing is sent.
// This empty type only makes the namespace exist so that the using directive compiles.
namespace TinyComm
{
    public static class TinyCommNamespace
    {
    }
}
