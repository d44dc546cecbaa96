/*
 * Pairs a specifier string with a value struct whose str, int, long, float and double fields sit
 * side by side rather than overlapping.
 */
namespace Zenvitor.Media.FFMpeg
{
    public struct SpecifierOpt
    {
        public string specifier; /* stream/chapter/program/... specifier */

        public struct UStruct2
        {
            public string str;
            public int i;
            public long i64;
            public float f;
            public double dbl;            
        }

        public UStruct2 u;
    }
}
