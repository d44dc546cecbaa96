using System.Linq;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Member order fixes each value from None = 0 upward; inserting or reordering members changes
    /// the numbers already stored or sent to native code.
    /// </summary>
    public enum ImageEffect
    {
        /// <summary>
        /// no effect.
        /// </summary>
        None,

        /// <summary>
        /// close left right.
        /// </summary>
        TransAccord,

        /// <summary>
        /// video becomes bubbles.
        /// </summary>
        TransBubbles,

        /// <summary>
        /// video gather at the center.
        /// </summary>
        TransCentral,

        /// <summary>
        /// video gather at the center and rotate.
        /// </summary>
        TransCentralTurn,

        /// <summary>
        /// video crumble up.
        /// </summary>
        TransCrumple,

        /// <summary>
        /// video corumple up then corumple close
        /// </summary>
        TransCrumpleClose,

        /// <summary>
        /// video rotate to center.
        /// </summary>
        TransDisco,

        /// <summary>
        /// split video from middle up and down to page and no rotate.
        /// </summary>
        TransDoor,

        /// <summary>
        /// split video from middle up and down to page and no rotate, then show
        ///            video from middle and no rotate.
        /// </summary>
        TransDoorClose,

        /// <summary>
        /// turn page to left.
        /// </summary>
        TransFlipPage,

        /// <summary>
        /// turn page from up to down when scale to small.
        /// </summary>
        TransFlipPageDown,

        /// <summary>
        /// bubble drop down and show next video.
        /// </summary>
        TransFunnel,

        /// <summary>
        /// show next video then bubble up and display.
        /// </summary>
        TransFunnelUp,

        /// <summary>
        /// video become mosaic.
        /// </summary>
        TransMarbles,

        /// <summary>
        /// turn page to middle and back
        /// </summary>
        TransPeel,

        /// <summary>
        /// turn page to bottom left and back
        /// </summary>
        TransPeelDown,

        /// <summary>
        /// push left page to right outside.
        /// </summary>
        TransPush,

        /// <summary>
        /// click middle a point ,then begin transform
        /// </summary>
        TransRipple,

        /// <summary>
        /// click left up a point ,then begin transform
        /// </summary>
        TransRippleNW,

        /// <summary>
        /// show the video use random lines
        /// </summary>
        TransScratch,

        /// <summary>
        /// scales to small then show video use random lines
        /// </summary>
        TransScratchMerge,

        /// <summary>
        /// close four blocks in video.
        /// </summary>
        TransShuffle,

        /// <summary>
        /// rotate video to middle .
        /// </summary>
        TransSlantRollIn,

        /// <summary>
        /// slide video from left up and scale to normal.
        /// </summary>
        TransSlideIn,

        /// <summary>
        /// slide video from right down and scale to normal.
        /// </summary>
        TransSlideInSW,

        /// <summary>
        /// door open more smaller.
        /// </summary>
        TransSwing,

        /// <summary>
        /// close the fence type
        /// </summary>
        TransVenetianBlinds,

        /// <summary>
        /// close the fence type
        /// </summary>
        TransVenetianBlindsHOR,

        /// <summary>
        /// close the fence type
        /// </summary>
        TransVenetianBlindsCheq,

        /// <summary>
        /// close the fence type
        /// </summary>
        TransVenetianBlindsDiam,

        /// <summary>
        /// scales to small and build the brick wall . 
        /// </summary>
        TransWeave,

        /// <summary>
        /// scales to small and brick build from right to left.
        /// </summary>
        TransWeaveHOR,
    }

    /// <summary>
    /// Second effect list with the same rule: values are positional, so new members belong only at
    /// the end.
    /// </summary>
    public enum ImageEffect1
    {
        /// <summary>
        /// no effect.
        /// </summary>
        None,

        /// <summary>
        /// close left right.
        /// </summary>
        TransAccordSingleCloseHor,
        /// <summary>
        /// close up bottom.
        /// </summary>
        TransAccordSingleCloseVert,

        /// <summary>
        /// Twin-panel forms of the accordion close, horizontal and vertical.
        /// </summary>
        TransAccordTwinsCloseHor,
        TransAccordTwinsCloseVert,

        /// <summary>
        /// video becomes bubbles.
        /// </summary>
        TransBubblesDynamic,

        /// <summary>
        /// video gather at the center.
        /// </summary>
        TransCentralEmerge,

        /// <summary>
        /// Clockwise variant of the central gather effect.
        /// </summary>
        TransCentralTurnClockwise,

        /// <summary>
        /// video disappear to center.
        /// </summary>
        TransCentralDisappear,

        /// <summary>
        /// Clockwise variant of the central disappear effect.
        /// </summary>
        TransCentralTurnClockwiseDisappear,

        /// <summary>
        /// video crumble up.
        /// </summary>
        TransCrumple,

        /// <summary>
        /// video corumple up then corumple close
        /// </summary>
        TransCrumpleClose,

        /// <summary>
        /// video rotate to center.
        /// </summary>
        TransDiscoEmerge,

        /// <summary>
        /// Clockwise variant of the disco emerge effect.
        /// </summary>
        TransDiscoClockwiseEmerge,

        /// <summary>
        /// split video from middle up and down to page and no rotate.
        /// </summary>
        TransDoor,

        /// <summary>
        /// split video from middle up and down to page and no rotate, then show
        ///            video from middle and no rotate.
        /// </summary>
        TransDoorClose,

        /// <summary>
        /// turn page to left.
        /// </summary>
        TransFlipPageRight,

        /// <summary>
        /// turn page from up to down when scale to small.
        /// </summary>
        TransFlipPageDown,

        /// <summary>
        /// Vertical and horizontal flips that do not turn the page.
        /// </summary>
        TransVFlipNoTurn,
        TransHFlipNoTurn,


        /// <summary>
        /// bubble drop down and show next video.
        /// </summary>
        TransFunnelRight,

        /// <summary>
        /// Other directions of the funnel effect.
        /// </summary>
        TransFunnelLeft,

        TransFunnelUp,

        TransFunnelDown,

        /// <summary>
        /// video become small bubbles.
        /// </summary>
        TransMarbles,

        /// <summary>
        /// create paint fence pic use MSwipe algorithm.
        /// </summary>
        TransPaintFence,

        /// <summary>
        /// create wall pic use MSwipe algorithm.
        /// </summary>
        TransPaintBricks,

        /// <summary>
        /// create paint stock pic use MSwipe algorithm.
        /// </summary>
        TransPaintStrokes,

        /// <summary>
        /// turn page to middle and no back.
        /// </summary>
        TransPeelRight,

        /// <summary>
        /// turn page to bottom left and no back
        /// </summary>
        TransPeelLeft,

        /// <summary>
        /// push left page to right outside.
        /// </summary>
        TransPushUp,

        /// <summary>
        /// Downward form of the push effect.
        /// </summary>
        TransPushDown,

        /// <summary>
        /// click middle a point ,then begin transform
        /// </summary>
        TransRippleCenter,

        /// <summary>
        /// click left up a point ,then begin transform
        /// </summary>
        TransRippleNW,

        /// <summary>
        /// Ripple starting from the lower right corner.
        /// </summary>
        TransRippleSE,

        /// <summary>
        /// show the video use vertical lines
        /// </summary>
        TransScratchRain,

        /// <summary>
        /// show the video use vertical lines
        /// </summary>
        TransScratchHline,

        /// <summary>
        /// show the video use random lines
        /// </summary>
        TransScratchVline,

        /// <summary>
        /// rotate video to middle .
        /// </summary>
        TransSlantRollInSE,

        /// <summary>
        /// Roll-out counterpart of the slant roll-in.
        /// </summary>
        TransSlantRollOutNE,

        /// <summary>
        /// slide video from right move to normal.
        /// </summary>
        TransSlideInEast,

        /// <summary>
        /// slide video from left move to normal.
        /// </summary>
        TransSlideInWest,

        /// <summary>
        /// slide video from left down corner scale to normal .
        /// </summary>
        TransSlideInNE,

        /// <summary>
        /// slide video from right down corner scale to normal.
        /// </summary>
        TransSlideInSE,

        /// <summary>
        /// slide video from left up corner scale to normal .
        /// </summary>
        TransSlideInNW,

        /// <summary>
        /// slide video from right  down corner scale to normal .
        /// </summary>
        TransSlideInSW,

        /// <summary>
        /// scale small video to center and return scaled normal
        /// </summary>
        TransSlideInCenter,

        /// <summary>
        /// Sprite scroll directions; each follows the TransSpriteDown pattern in its own direction.
        /// </summary>
        TransSpriteUp,

        /// <summary>
        /// show part of next video in top then will scroll to center of video.
        /// next video scroll up to center and cover the pre video.
        /// </summary>
        TransSpriteDown,

        TransSpriteLeft,

        TransSpriteRight,

        /// <summary>
        /// first video split leftup by 8 jogs.
        /// </summary>
        TransSwingInOneDoorFirstCorner,

        /// <summary>
        /// first video split leftup rightdown 8 jogs, second video close.
        /// </summary>
        TransSwingInTwoDoorsFirstCorner,

        /// <summary>
        /// Remaining corners of the two-door swing; these share the pattern of the first-corner
        /// member.
        /// </summary>
        TransSwingInTwoDoorsSecondCorner,

        TransSwingInTwoDoorsThirdCorner,

        TransSwingInTwoDoorsFourthCorner,

        /// <summary>
        /// first video open in four corners then next video close in four corners.
        /// </summary>
        TransSwingInFourDoorsFirstCorner,
        /// <summary>
        /// Remaining corners of the four-door swing.
        /// </summary>
        TransSwingInFourDoorsSecondCorner,

        TransSwingInfourDoorsThirdCorner,

        TransSwingInFourDoorsFourthCorner,

        /// <summary>
        /// close the fence type
        /// </summary>
        TransVenetianBlinds,

        /// <summary>
        /// close the fence type
        /// </summary>
        TransVenetianBlindsHOR,

        /// <summary>
        /// close the fence type
        /// </summary>
        TransVenetianBlindsCheq,

        /// <summary>
        /// close the fence type
        /// </summary>
        TransVenetianBlindsDiam,

        /// <summary>
        /// scales to small and build the brick wall . 
        /// </summary>
        TransWeave,

        /// <summary>
        /// scales to small and brick build from right to left.
        /// </summary>
        TransWeaveHOR,

        /// <summary>
        /// small jig puzzle brick.
        /// </summary>
        TransWeaveJigsawPuzzle,
    }
}
