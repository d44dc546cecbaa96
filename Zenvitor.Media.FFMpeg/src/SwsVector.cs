using System;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// length counts the coefficients that coeff points to.
    /// </summary>
    public struct SwsVector
    {
        public IntPtr coeff;   ///< pointer to the list of coefficients
        public int length;     ///< number of coefficients in the vector
    }
}
