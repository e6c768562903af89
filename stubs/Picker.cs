// Stand-in for the Massive Picker scroll-rect plug-in: keeps the item count and selected index and fills the item rows;
// nothing is drawn or scrolled on screen.
using UnityEngine;

namespace Picker
{
    public class MassivePickerScrollRect : MonoBehaviour
    {
        public int itemCount;
        public int initialPositionItemIndex;
        int? m_Selected;

        public int GetSelectedItemIndex()
        {
            int index = m_Selected ?? initialPositionItemIndex;
            return itemCount > 0 ? System.Math.Min(System.Math.Max(index, 0), itemCount - 1) : index;
        }

        public void ScrollTo(int index, bool animated)
        {
            m_Selected = index;
        }

        public void UpdateAllItemContent()
        {
            var items = GetComponentsInChildren<MassiveZoomPickerItem>();
            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetItemContents(this, i);
            }
        }
    }

    public class MassiveZoomPickerItem : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        public virtual void SetItemContents(MassivePickerScrollRect scrollRect, int itemIndex)
        {
        }
    }
}
