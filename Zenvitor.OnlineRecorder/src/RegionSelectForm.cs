using System;
using System.ComponentModel;
using System.Drawing;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Region frame of the older record toolbar (RecordPrepareForm): the frame of
    /// RegionSelectFormNew, with the region as a plain property, .NET-style events, and
    /// ManualResizable telling that the user is dragging the frame (the toolbar hides meanwhile).
    /// Its Bounds span all the screens, the room the region may take.
    /// </summary>
    public class RegionSelectForm : RegionSelectFormNew
    {
        private bool manualResizable;

        public RegionSelectForm()
        {
            base.SelectedRegionChanged += () => SelectedRegionChanged(this, EventArgs.Empty);
            ChangeRegionBegin += () => ManualResizable = true;
            ChangeRegionEnd += () => ManualResizable = false;
        }

        [Browsable(false)]
        public new Rectangle SelectedRegion
        {
            get { return base.SelectedRegion; }
            set { SetSelectedRegion(value); }
        }

        /// <summary>
        /// True while the user resizes or moves the frame with the mouse.
        /// </summary>
        [Browsable(false)]
        public bool ManualResizable
        {
            get { return manualResizable; }
            private set
            {
                if (manualResizable != value)
                {
                    manualResizable = value;
                    ManualResizableChanged(this, EventArgs.Empty);
                }
            }
        }

        public new event EventHandler SelectedRegionChanged = delegate { };

        public event EventHandler ManualResizableChanged = delegate { };
    }
}
