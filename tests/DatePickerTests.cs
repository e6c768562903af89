/*
 * Builds the date picker by hand as the scene would and checks what its Awake and row selection
 * produce. Build creates the whole hierarchy on an inactive GameObject, puts the column references
 * into the picker's private fields and gives each row its parent and column index, and only then
 * activates it, so Awake finds everything in place. Select imitates a user choosing a row. The
 * tests check the initial year range and time, the time callback and the formatted result, how
 * many days each month and year gives the day column, and that DontTouchImage refuses raycasts.
 */
using System;
using System.Globalization;
using System.Linq;
using Picker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The date picker laid out as a scene loads it: six columns of rows, fields set before Awake.
/// </summary>
public class DatePickerTests
{
    private static readonly string[] Columns = { "Year", "Month", "Day", "Hour", "Minute", "Second" };
    /// <summary>
    /// Item counts per column before Awake; the year column starts at 0 and gets its rows from
    /// Awake (see the first test).
    /// </summary>
    private static readonly int[] SceneCounts = { 0, 12, 31, 24, 60, 60 };
    /// <summary>
    /// Filled by Build so the tests can scroll a column and read its itemCount; xUnit makes a new
    /// instance for each test, so builds never share it.
    /// </summary>
    private MassivePickerScrollRect[] mColumns = new MassivePickerScrollRect[6];

    private DatePicker Build()
    {
        var go = new GameObject("DatePicker");
        // Kept inactive until every field below is set, so the picker's Awake runs at
        // SetActive(true) and not at AddComponent.
        go.SetActive(false);
        var picker = go.AddComponent<DatePicker>();
        for (int c = 0; c < 6; c++)
        {
            var column = mColumns[c] = Child<MassivePickerScrollRect>(Columns[c], go.transform);
            column.itemCount = SceneCounts[c];
            // For example, the column at c = 3 goes into m_HourPickerScrollRect.
            EngineHost.SetField(picker, "m_" + Columns[c] + "PickerScrollRect", column);
            // Three rows per column, each with a Text and a Shadow child, so a column shows six
            // Text components (checked at the end of the second test).
            for (int row = 0; row < 3; row++)
            {
                var item = Child<DatePickerStringItem>("Item" + row, column.transform);
                EngineHost.SetField(item, "m_Parent", picker);
                EngineHost.SetField(item, "m_ColumnIndex", c);
                Child<Text>("Text", item.transform);
                Child<Text>("Shadow", item.transform);
            }
        }
        go.SetActive(true);
        return picker;
    }

    private static T Child<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    private void Select(DatePicker picker, int column, int index)
    {
        mColumns[column].ScrollTo(index, true);
        // OnSelectItem takes only the row index, so the column is scrolled to that row first.
        picker.OnSelectItem(index);
    }

    [Fact]
    public void AwakeShowsYearsUpToNowAndSelectsTheCurrentTime()
    {
        using (new Sandbox())
        {
            var picker = Build();
            DateTime shown = DateTime.ParseExact(picker.GetCurTime(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.InRange((DateTime.Now - shown).TotalSeconds, 0, 5);
            int rows = mColumns[0].itemCount;
            // Years run from 1971 to the current year inclusive: in 2025 that gives 55 rows,
            // "1971" at row 0 and "2025" at row 54.
            Assert.Equal(DateTime.Now.Year - 1970, rows);
            Assert.Equal("1971", picker.GetText(0, 0));
            Assert.Equal(DateTime.Now.Year.ToString(), picker.GetText(0, rows - 1));
            // Months and days start at 01 and hours at 00, and the row index is the value for
            // seconds, so row 9 shows "09".
            Assert.Equal(new[] { "01", "01", "00", "09" }, new[] { picker.GetText(1, 0), picker.GetText(2, 0), picker.GetText(3, 0), picker.GetText(5, 9) });
        }
    }

    [Fact]
    public void SelectedRowsGiveTheTimeAndMonthsAndYearsResizeTheDays()
    {
        using (new Sandbox())
        {
            var picker = Build();
            int h = -1, m = -1, s = -1;
            picker.onTimeChanged = (hour, minute, second) => { h = hour; m = minute; s = second; };
            // The year row is year minus 1971, so 2024 is row 53.
            Select(picker, 0, 2024 - 1971);
            Select(picker, 2, 4);
            Select(picker, 3, 7);
            Select(picker, 4, 8);
            Select(picker, 5, 9);
            // For hour, minute and second the row is the value itself; the day row 4 is the 5th,
            // and the callback reports 7, 8 and 9.
            Assert.Equal(new[] { 7, 8, 9 }, new[] { h, m, s });
            Select(picker, 1, 3);
            Assert.Equal("2024-04-05 07:08:09", picker.GetCurTime());
            // Row 3 of the month column is April, which has 30 days.
            Assert.Equal(30, mColumns[2].itemCount);
            Select(picker, 1, 1);
            // February of the leap year 2024 gives 29 days; switching to 2023 while February stays
            // selected gives 28.
            Assert.Equal(29, mColumns[2].itemCount);
            Select(picker, 0, 2023 - 1971);
            Assert.Equal(28, mColumns[2].itemCount);
            Select(picker, 1, 0);
            Select(picker, 1, 1);
            // Going through January and back to February keeps 28, and December (row 11) gives 31.
            Assert.Equal(28, mColumns[2].itemCount);
            Select(picker, 1, 11);
            Assert.Equal(31, mColumns[2].itemCount);
            // Each of the first three day rows writes its value into both its Text and its Shadow.
            Assert.Equal(new[] { "01", "01", "02", "02", "03", "03" },
                mColumns[2].GetComponentsInChildren<Text>().Select(t => t.text));
        }
    }

    [Fact]
    public void DontTouchImageRefusesEveryRaycast()
    {
        using (new Sandbox())
        {
            var image = new GameObject("Mask").AddComponent<DontTouchImage>();
            Assert.False(image.IsRaycastLocationValid(new Vector2(1, 1), null));
        }
    }
}
