/*
 * Maps a date to one holiday category by testing an ordered table of rules against its Gregorian
 * month and day and its lunar month and day, and returns the first match. The table is built once
 * in the static constructor. Each lookup sets the thread-local year before walking the table, so
 * the weekend rule can rebuild the date. GetHoliday returns the category, IsInHoliday turns it
 * into a bool, and ComplexMatch reports both through a callback.
 */
namespace Talmenix.Uno
{
    using System;

    public static class HolidayUtil
    {
        /// <summary>
        /// Order matters because lookups stop at the first match: lunar rules come first, then
        /// Gregorian ranges, and the weekend rule comes last. For example, a Saturday on October 3
        /// yields 国庆节, not 周末.
        /// </summary>
        private static HolidayRules[] rules;
        /// <summary>
        /// Thread-static so that lookups running on different threads each keep their own year. It
        /// must be set before any condition is evaluated.
        /// </summary>
        [ThreadStatic] private static int year; // the year of the date being matched

        static HolidayUtil()
        {
            rules = new HolidayRules[]
            {
                new HolidayRules{
                    // This range crosses the lunar year boundary, running from lunar month 12 day
                    // 16 through lunar month 1 day 15.
                    condition = (m,d,lm,ld)=>lm==12 && ld>=16 ||lm==1 && ld<=15,
                    holiday = ChineseHoliday.寒假_春节,
                },
                new HolidayRules{
                    condition = (m,d,lm,ld)=>lm==5 && ld>=5 && ld<=7,
                    holiday = ChineseHoliday.端午节,
                },
                new HolidayRules{
                    condition = (m,d,lm,ld)=>lm==8 && ld>=15 && ld<=17,
                    holiday = ChineseHoliday.中秋节,
                },
                new HolidayRules{
                    condition = (m,d,lm,ld)=>m==1 && d>=1 && d<=3,
                    holiday = ChineseHoliday.元旦,
                },
                new HolidayRules{
                    condition = (m,d,lm,ld)=>m==4 && d>=5 && d<=7,
                    holiday = ChineseHoliday.清明节,
                },
                new HolidayRules{
                    condition = (m,d,lm,ld)=>m==5 && d>=1 && d<=3,
                    holiday = ChineseHoliday.劳动节,
                },
                new HolidayRules{
                    condition = (m,d,lm,ld)=>m==6 && d>=1 && d<=3,
                    holiday = ChineseHoliday.儿童节,
                },
                new HolidayRules{
                    condition = (m,d,lm,ld)=>(m==6 && d>=29 || m==7 || m==8 ||m==9 && d<=1),
                    holiday = ChineseHoliday.暑假,
                },
                new HolidayRules{
                    condition = (m,d,lm,ld)=>m==10 && d>=1 && d<=7,
                    holiday = ChineseHoliday.国庆节,
                },
                new HolidayRules{
                    condition = (m,d,lm,ld)=> {
                        // The weekday comes from month m and day d in the year of the date passed in.
                        var day = new DateTime(year, m, d);
                        return day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday;
                    },
                    holiday = ChineseHoliday.周末,
                },
            };
        }

        private class HolidayRules
        {
            /// <summary>
            /// The arguments are the Gregorian month, Gregorian day, lunar month and lunar day, in
            /// that order.
            /// </summary>
            public Func<int,int,int,int,bool> condition;
            public ChineseHoliday holiday;
        }
        
        /// <summary>
        /// 获得当前日期在哪个节假日里，如果没有任何节假日匹配的话则返回ChineseHoliday.无
        /// </summary>
        /// <returns>The holiday.</returns>
        public static ChineseHoliday GetHoliday(DateTime dt)
        {
            var calendar = new ChineseLunisolarCalendar(dt);
            // Set before the loop because the weekend rule reads it to build its DateTime.
            year = dt.Year;

            int month = dt.Month;
            int day = dt.Day;
            int lunarMonth = calendar.Month;
            int lunarDay = calendar.Day;
            
            // Once a rule matches, the later rules are not tested.
            foreach (var rule in rules)
            {
                if(rule.condition(month,day,lunarMonth,lunarDay))
                {
                    return rule.holiday;
                }
            }
            return ChineseHoliday.无;
        }

        /// <summary>
        /// 当前日期是否处于节假中
        /// </summary>
        public static bool IsInHoliday(DateTime dt)
        {
            // Weekends count as holidays here, since the weekend rule is in the same table.
            return GetHoliday(dt) != ChineseHoliday.无;
        }
        
        /// <summary>
        /// 精确查找，当前日期是否处于节假日中，包括农历和阳历。
        /// </summary>
        public static bool ComplexMatch(DateTime dt, Action<bool, ChineseHoliday> matchResult)
        {
            // Does the same lookup as GetHoliday. The callback runs once per call, with (true,
            // holiday) on a match or (false, 无) otherwise, and its flag always equals the return
            // value.
            var calendar = new ChineseLunisolarCalendar(dt);
            year = dt.Year;

            int month = dt.Month;
            int day = dt.Day;
            int lunarMonth = calendar.Month;
            int lunarDay = calendar.Day;
            
            foreach (var rule in rules)
            {
                if(rule.condition(month,day,lunarMonth,lunarDay))
                {
                    matchResult(true, rule.holiday);
                    return true;
                }
            }
            matchResult(false, ChineseHoliday.无);
            return false;
        }
        
    }


}
