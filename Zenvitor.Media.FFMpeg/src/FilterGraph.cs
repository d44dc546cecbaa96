using System;
using System.Collections.Generic;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// A filter graph: a simple one (one input stream to one output stream, graph_desc null) or a
    /// -filter_complex one (graph_desc holds the description).
    /// </summary>
    public class FilterGraph
    {
        public int index = 0;
        public IntPtr graph = IntPtr.Zero;      // AVFilterGraph *
        public string graph_desc = null;

        public List<InputFilter> inputs = new List<InputFilter>();
        public int nb_inputs = 0;
        public List<OutputFilter> outputs = new List<OutputFilter>();
        public int nb_outputs = 0;
    }
}
