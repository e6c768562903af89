/*
 * Drives six scroll columns for year, month, day, hour, minute and second. It turns each column's
 * zero-based selected index into a value and turns a row index into its text. Awake sizes the year
 * column so it ends at the current year and sets each column's starting row to the current time.
 * Selection changes report the time through onTimeChanged and resize the day column when the month
 * or year changes. GetCurTime joins the six values into one string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Picker
{
    public class DatePicker : MonoBehaviour
    {
        [SerializeField]
        private MassivePickerScrollRect m_YearPickerScrollRect;
        [SerializeField]
        private MassivePickerScrollRect m_MonthPickerScrollRect;
        [SerializeField]
        private MassivePickerScrollRect m_DayPickerScrollRect;
        [SerializeField]
        private MassivePickerScrollRect m_HourPickerScrollRect;
        [SerializeField]
        private MassivePickerScrollRect m_MinutePickerScrollRect;
        [SerializeField]
        private MassivePickerScrollRect m_SecondPickerScrollRect;

        [SerializeField]
        private int m_MinYear = 1970;

        private DateTime m_BaseDay = DateTime.Now.Date;


        /// <summary>
        /// Index 0 is m_MinYear + 1, so with the default 1970 the first row is 1971.
        /// </summary>
        public int Year
        {
            get
            {
                return m_YearPickerScrollRect.GetSelectedItemIndex() + m_MinYear + 1;
            }
        }

        public int Month
        {
            get
            {
                return m_MonthPickerScrollRect.GetSelectedItemIndex() + 1;
            }
        }

        public int Day
        {
            get
            {
                return m_DayPickerScrollRect.GetSelectedItemIndex() + 1;
            }
        }

        public int Hour
        {
            get
            {
                return m_HourPickerScrollRect.GetSelectedItemIndex();
            }
        }

        public int Minute
        {
            get
            {
                return m_MinutePickerScrollRect.GetSelectedItemIndex();
            }
        }

        public int Second
        {
            get
            {
                return m_SecondPickerScrollRect.GetSelectedItemIndex();
            }
        }

        public Action<int, int, int> onTimeChanged;

        void Awake()
        {
            DateTime nowTime = System.DateTime.Now;

            // One row for each year after m_MinYear up to the current year, whose row is the last
            // one, at index itemCount - 1.
            m_YearPickerScrollRect.itemCount = nowTime.Year - m_MinYear;
            InitNowTime();
        }

        /// <summary>
        /// 获取数据（0起始）
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetText(int columnIndex, int index)
        {
            // Columns 0 to 2 show one-based values, and the year column is also offset by
            // m_MinYear (index 0 shows "1971" with the default). Later columns show the index
            // itself. Every value is padded to two digits, for example "05".
            if (columnIndex < 3)
            {
                if (columnIndex == 0)
                {
                    index = index + m_MinYear;
                }
                return string.Format("{0:00}", index + 1);
            }

            return string.Format("{0:00}", index);
        }

        /// <summary>
        /// Only the time is reported. A month or year change resizes the day column.
        /// </summary>
        public void OnSelectItem(int index)
        {
            if (onTimeChanged != null)
            {
                onTimeChanged(Hour, Minute, Second);
            }

            // lastYear starts at 0, so the first selection always resizes the day column.
            if (Month != lastMonth || Year != lastYear)
            {
                SetDayItemCount();
                lastMonth = Month;
                lastYear = Year;
            }
        }

        private int lastMonth = 1;
        private int lastYear;

        public void SetDayItemCount()
        {
            m_DayPickerScrollRect.itemCount = GetDayCount(Month);
            m_DayPickerScrollRect.UpdateAllItemContent();
        }

        private int GetDayCount(int month)
        {
            // 31 days unless the month is February (29 when Year is divisible by 4, else 28) or
            // April, June, September or November (30).
            int dayCount = 31;
            if (month == 2)
            {
                if (Year % 4 == 0)
                {
                    dayCount = 29;
                }
                else
                {
                    dayCount = 28;
                }
            }
            else if (month == 4 || month == 6 || month == 9 || month == 11)
            {
                dayCount = 30;
            }

            return dayCount;
        }

        public string GetCurTime()
        {
            // The year is written as is; every other part is padded to two digits. The parts are
            // joined with dashes, a space and colons.
            return string.Format("{0}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}", Year, Month, Day, Hour, Minute, Second);
        }

        public void InitNowTime()
        {
            DateTime nowTime = DateTime.Now;

            // Each row index is the inverse of the matching getter, so the current year maps to
            // index now.Year - m_MinYear - 1.
            m_YearPickerScrollRect.initialPositionItemIndex = nowTime.Year - m_MinYear - 1;
            m_MonthPickerScrollRect.initialPositionItemIndex = nowTime.Month - 1;
            m_DayPickerScrollRect.initialPositionItemIndex = nowTime.Day - 1;
            m_HourPickerScrollRect.initialPositionItemIndex = nowTime.Hour;
            m_MinutePickerScrollRect.initialPositionItemIndex = nowTime.Minute;
            m_SecondPickerScrollRect.initialPositionItemIndex = nowTime.Second;
        }

        public void UpdateNowTime()
        {
            DateTime nowTime = DateTime.Now;

            // Moves each column to the current time with the same index mapping as InitNowTime.
            m_YearPickerScrollRect.ScrollTo(nowTime.Year - m_MinYear - 1, false);

            m_MonthPickerScrollRect.ScrollTo(nowTime.Month - 1, false);
            m_DayPickerScrollRect.ScrollTo(nowTime.Day - 1, false);
            m_HourPickerScrollRect.ScrollTo(nowTime.Hour, false);
            m_MinutePickerScrollRect.ScrollTo(nowTime.Minute, false);
            m_SecondPickerScrollRect.ScrollTo(nowTime.Second, false);
        }
    }
}
