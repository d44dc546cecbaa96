/*
 * Holds an argument callback, the off string and a dst_ptr object.
 */
namespace Zenvitor.Media.FFMpeg
{
    public struct UStruct1
    {
        public delegate int FuncArgCallback(OptionsContext ptr, string str1, string str2, BaseClass obj);
        public FuncArgCallback func_arg;

        public string off;
        public object dst_ptr;
    }
}
