using System;

namespace Talmenix.Uno
{
    /// <summary>
    /// The Chinese lunar month and day of a date (dates from 1901-02-19 to 2101-01-28). A leap
    /// month has the number of the month it repeats.
    /// </summary>
    public class ChineseLunisolarCalendar
    {
        private static readonly System.Globalization.ChineseLunisolarCalendar Calendar = new System.Globalization.ChineseLunisolarCalendar();

        public int Month { get; private set; }
        public int Day { get; private set; }

        public ChineseLunisolarCalendar(DateTime dateTime)
        {
            int year = Calendar.GetYear(dateTime);
            int month = Calendar.GetMonth(dateTime);
            int leapMonth = Calendar.GetLeapMonth(year);
            Month = leapMonth > 0 && month >= leapMonth ? month - 1 : month;
            Day = Calendar.GetDayOfMonth(dateTime);
        }
    }
}
