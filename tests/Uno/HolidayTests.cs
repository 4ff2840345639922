/*
 * Checks date-to-holiday lookups. Lunar dates come from ToolsUniApi.CreateChineseCalendar and
 * holidays from ToolsUniApi.GetHoliday and HolidayUtil, and weekends are judged in each date's own
 * year.
 */
using System;
using Talmenix.Uno;
using Xunit;

// Job 13: holidays and the lunar calendar.
public class HolidayTests : UnoTest
{
    [Fact]
    public void DatesGiveTheirHoliday()
    {
        // The lunar new year's day must come back as lunar month 1, day 1, and the next line
        // checks that the same day is ChineseHoliday.寒假_春节.
        var newYear = ToolsUniApi.CreateChineseCalendar(new DateTime(2024, 2, 10));
        Assert.Equal((1, 1), (newYear.Month, newYear.Day));
        Assert.Equal(ChineseHoliday.寒假_春节, ToolsUniApi.GetHoliday(new DateTime(2024, 2, 10)));
        // A date in the last lunar month still maps to ChineseHoliday.寒假_春节, so this holiday also
        // covers days before the lunar new year.
        Assert.Equal(ChineseHoliday.寒假_春节, ToolsUniApi.GetHoliday(new DateTime(2024, 1, 27))); // lunar 12/16
        Assert.Equal(ChineseHoliday.端午节, ToolsUniApi.GetHoliday(new DateTime(2024, 6, 10)));
        // A leap month earlier in that lunar year must not shift the lookup that finds
        // ChineseHoliday.中秋节.
        Assert.Equal(ChineseHoliday.中秋节, ToolsUniApi.GetHoliday(new DateTime(2023, 9, 29))); // after a leap month
        Assert.Equal(ChineseHoliday.元旦, ToolsUniApi.GetHoliday(new DateTime(2024, 1, 2)));
        Assert.Equal(ChineseHoliday.暑假, ToolsUniApi.GetHoliday(new DateTime(2024, 7, 15)));
        Assert.Equal(ChineseHoliday.国庆节, ToolsUniApi.GetHoliday(new DateTime(2024, 10, 7)));
        // An ordinary school day in March gives false from IsInHoliday.
        Assert.False(ToolsUniApi.IsInHoliday(new DateTime(2024, 3, 13)));
        // ComplexMatch must return true, and any holiday it hands to the callback must be
        // ChineseHoliday.劳动节.
        Assert.True(HolidayUtil.ComplexMatch(new DateTime(2024, 5, 2), (hit, h) => Assert.Equal(ChineseHoliday.劳动节, h)));
    }

    [Fact]
    public void WeekendsAreThoseOfTheDatesOwnYear()
    {
        // No single year has both 18 March and 16 March on a weekend.
        Assert.Equal(ChineseHoliday.周末, HolidayUtil.GetHoliday(new DateTime(2023, 3, 18)));
        Assert.Equal(ChineseHoliday.周末, HolidayUtil.GetHoliday(new DateTime(2024, 3, 16)));
        // This is a Monday in the same year as the Saturday above, so a date is not taken as a
        // weekend just because it falls on one in another year.
        Assert.Equal(ChineseHoliday.无, HolidayUtil.GetHoliday(new DateTime(2024, 3, 18)));
        Assert.Equal(ChineseHoliday.无, HolidayUtil.GetHoliday(new DateTime(2024, 2, 29))); // a Thursday, in a leap year
    }
}
