namespace Zenvitor.Media.FFMpeg
{
    //背景图片
    public enum MVBackImageLayout
    {
        /// <summary>
        /// Explicit values are the layout codes that are stored or passed on.
        /// </summary>
        Streching = 0,
        Fill = 1,
        Title = 2
    }

    /// <summary>
    /// 背景类型，模糊图片、纯色、背景图
    /// </summary>
    public enum MVBackgroudType
    {
        /// <summary>
        /// 图片被放大，加高斯模糊处理
        /// </summary>
        BlurImage = 0,

        /// <summary>
        /// 纯色背景
        /// </summary>
        PureColor = 1,

        /// <summary>
        /// 背景图，可设置图片排放方式
        /// </summary>
        BackgroudImage = 2
    }
}
