namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Turns a stereoscopic video from one layout (src_type) into another (dst_type). The Type3D
    /// names are those of FFmpeg's stereo3d filter; d2 is a plain 2D picture and arccr is the
    /// red/cyan anaglyph with the two views swapped.
    /// </summary>
    public class Info3D
    {
        public Type3D src_type;
        public Type3D dst_type;

        /// <summary>
        /// The filter for the task's video: "" when nothing changes, "stereo3d=in:out" otherwise,
        /// null when the conversion is not possible (from a 2D or anaglyph source).
        /// </summary>
        public string VideoTo3DParam(ConvertTask task)
        {
            if (task == null)
                return null;
            if (src_type == dst_type)
                return "";
            if (src_type == Type3D.d2 || src_type == Type3D.arcc || src_type == Type3D.arccr)
                return null;
            if (dst_type == Type3D.d2)
                return string.Format("stereo3d={0}:ml", src_type);
            if (dst_type == Type3D.arccr)
                return string.Format("stereo3d={0}:arcc", Swapped(src_type));
            return string.Format("stereo3d={0}:{1}", src_type, dst_type);
        }

        static Type3D Swapped(Type3D t)
        {
            switch (t)
            {
                case Type3D.sbsl: return Type3D.sbsr;
                case Type3D.sbsr: return Type3D.sbsl;
                case Type3D.sbs2l: return Type3D.sbs2r;
                case Type3D.sbs2r: return Type3D.sbs2l;
                case Type3D.abl: return Type3D.abr;
                case Type3D.abr: return Type3D.abl;
                case Type3D.ab2l: return Type3D.ab2r;
                case Type3D.ab2r: return Type3D.ab2l;
                default: return t;
            }
        }
    }
}
