using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Every style field is passed as an ANSI string, numbers and flags included, so callers must
    /// format values as text.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct FontParam
    {
        /// <summary>
        /// play resolution X
        /// </summary>
        public string pPlayResX;

        /// <summary>
        /// play resolution Y
        /// </summary>
        public string pPlayResY;
        /// <summary>
        /// font name
        /// </summary>
        public string pFontname;
        /// <summary>
        /// font Size
        /// </summary>
        public string pFontSize;

        /// <summary>
        /// primary color
        /// </summary>
        public string pPrimaryColour;
        /// <summary>
        /// color
        /// </summary>
        public string pSecondaryColour;
        /// <summary>
        /// color
        /// </summary>
        public string pOutlineColour;
        /// <summary>
        /// color
        /// </summary>
        public string pBackColour;

        /// <summary>
        /// weight
        /// </summary>
        public string pBold;
        /// <summary>
        /// italic
        /// </summary>
        public string pItalic;
        /// <summary>
        /// underline
        /// </summary>
        public string pUnderline;
        /// <summary>
        /// Strikeout
        /// </summary>
        public string pStrikeOut;
        /// <summary>
        /// Spacing
        /// </summary>
        public string pSpacing;


        /// <summary>
        /// Angle, text's angle, in degree
        /// </summary>
        public string pAngle;
        /// <summary>
        /// border style
        /// </summary>
        public string pBorderStyle;
        /// <summary>
        /// alignment, "1P=left-justified; 2P=centered; 3P=right-justified"
        ///            1: "Bottom left",
        ///            2: "Bottom center",
        ///            3: "Bottom right",
        ///            9: "Middle left",
        ///            10: "Middle center",
        ///            11: "Middle right",
        ///            17: "Top left",
        ///            18: "Top center",
        ///            19: "Top center",
        /// </summary>
        public string pAlignment;
        /// <summary>
        /// MarginL
        /// </summary>
        public string pMarginL;
        /// <summary>
        /// MarginR
        /// </summary>
        public string pMarginR;
        /// <summary>
        /// MarginV
        /// </summary>
        public string pMarginV;
        /// <summary>
        /// encoding
        /// </summary>
        public string pEncoding;


        /// <summary>
        /// ScaleX
        /// </summary>
        public string pScaleX;
        /// <summary>
        /// ScaleY
        /// </summary>
        public string pScaleY;

        /// <summary>
        /// OutLine
        /// </summary>
        public string pOutLine;
        /// <summary>
        /// Shadow
        /// </summary>
        public string pShadow;

        /// <summary>
        /// current param count
        /// </summary>
        public int iCurParamCount;
    }
}
