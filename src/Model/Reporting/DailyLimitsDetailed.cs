/*
 * Holds per-period limits for weekdays, Saturdays and Sundays, with day, evening and night each
 * given a start time and a limit, plus separate evening and night penalties. It is marked
 * [Serializable] so it can be stored with a report section.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace ElreTec.Model.Reporting
{
    [Serializable]
    public class DailyLimitsDetailed
    {
        public DateTime WD_DayStart { get; set; }
        public DateTime WD_EveningStart { get; set; }
        public DateTime WD_NightStart { get; set; }
        public DateTime Sat_DayStart { get; set; }
        public DateTime Sat_EveningStart { get; set; }
        public DateTime Sat_NightStart { get; set; }
        public DateTime Sun_DayStart { get; set; }
        public DateTime Sun_EveningStart { get; set; }
        public DateTime Sun_NightStart { get; set; }

        public float WD_DayLimit { get; set; }
        public float WD_EveningLimit { get; set; }
        public float WD_NightLimit { get; set; }

        public float Sat_DayLimit { get; set; }
        public float Sat_EveningLimit { get; set; }
        public float Sat_NightLimit { get; set; }

        public float Sun_DayLimit { get; set; }
        public float Sun_EveningLimit { get; set; }
        public float Sun_NightLimit { get; set; }

        public float EveningPenalty { get; set; }
        public float NightPenalty { get; set; }

        public DailyLimitsDetailed()
        {
            // All start values share one fixed calendar date, so the defaults differ only in the
            // hour; a default weekday has day from 07:00 with limit 50, evening from 19:00 with
            // limit 45 and night from 22:00 with limit 40.
            WD_DayStart = new DateTime(2000, 1, 1, 7, 0, 0);
            WD_EveningStart = new DateTime(2000, 1, 1, 19, 0, 0);
            WD_NightStart = new DateTime(2000, 1, 1, 22, 0, 0);
            Sat_DayStart = new DateTime(2000, 1, 1, 7, 0, 0);
            // Saturday's evening starts at 14:00 instead of 19:00.
            Sat_EveningStart = new DateTime(2000, 1, 1, 14, 0, 0);
            Sat_NightStart = new DateTime(2000, 1, 1, 22, 0, 0);
            Sun_DayStart = new DateTime(2000, 1, 1, 7, 0, 0);
            // Sunday's evening and night both start at 22:00, so the default Sunday evening spans
            // no time.
            Sun_EveningStart = new DateTime(2000, 1, 1, 22, 0, 0);
            Sun_NightStart = new DateTime(2000, 1, 1, 22, 0, 0);

            WD_DayLimit = 50f;
            WD_EveningLimit = 45f;
            WD_NightLimit = 40f;
            Sat_DayLimit = 50f;
            Sat_EveningLimit = 45f;
            Sat_NightLimit = 40f;
            Sun_DayLimit = 45f;
            Sun_EveningLimit = 40f;
            Sun_NightLimit = 40f;
            // The penalties are stored as separate values, 5 and 10; nothing in this class adds
            // them to the limits.
            EveningPenalty = 5f;
            NightPenalty = 10f;
        }
    }
}
