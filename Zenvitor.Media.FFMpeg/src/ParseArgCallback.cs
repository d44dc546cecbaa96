/*
 * Callback that takes an options context and a file name and returns an int.
 */
namespace Zenvitor.Media.FFMpeg
{
    public delegate int ParseArgCallback(OptionsContext optctx, string filename);
}
