using System.Collections.Generic;

namespace Zenvitor.OnlineRecorder.Edit
{
    /// <summary>
    /// Undo entry for elements that were added to, or removed from, an edit surface. Restore
    /// reverses the change and returns the entry that reverses it again, so one type serves both
    /// the undo and the redo history.
    /// </summary>
    public class ElementsMemto : IEditMemto
    {
        private readonly IEditElementParent parent;
        private readonly List<EditElement> elements;
        private readonly bool added;

        /// <param name="added">true: the elements were added (restoring removes them);
        /// false: they were removed (restoring adds them back).</param>
        public ElementsMemto(IEditElementParent parent, IEnumerable<EditElement> elements, bool added)
        {
            this.parent = parent;
            this.elements = new List<EditElement>(elements);
            this.added = added;
        }

        public IEditMemto Restore()
        {
            foreach (EditElement element in elements)
            {
                if (added)
                {
                    parent.RemoveElement(element, false);
                }
                else
                {
                    parent.AddElement(element, false);
                }
            }
            parent.UpdateShow();
            return new ElementsMemto(parent, elements, !added);
        }
    }
}
