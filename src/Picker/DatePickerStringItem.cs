/*
 * Fills one row of a DatePicker column. Awake caches every child Text. SetItemContents asks the
 * parent DatePicker for the text of its column and row and writes that one string to each Text, or
 * an empty string when no parent is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Picker
{
    public class DatePickerStringItem : MassiveZoomPickerItem
    {
        [SerializeField]
        private DatePicker m_Parent;

        [SerializeField]
        private int m_ColumnIndex;

        protected Text[] m_Texts;

        protected override void Awake()
        {
            base.Awake();
            m_Texts = GetComponentsInChildren<Text>();
        }

        private string _GetText(int index)
        {
            if (m_Parent != null)
            {
                return m_Parent.GetText(m_ColumnIndex, index);
            }

            return "";
        }

        public override void SetItemContents(MassivePickerScrollRect scrollRect, int itemIndex)
        {
            if (m_Texts != null && m_Texts.Length > 0)
            {
                string str = _GetText(itemIndex);

                foreach (var text in m_Texts)
                {
                    text.text = str;
                }
            }
        }
    }
}
