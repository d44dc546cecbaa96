// Stand-in for the enumVideoPermission type of the maker's Zenvitor.Net.Upload library (not
// available), written from its callers: who may watch an uploaded video.
namespace Zenvitor.Net.Upload
{
    public enum enumVideoPermission
    {
        Public,
        Unlisted,
        User,
        Password
    }
}
