/*
 * Writes log entries to daily CSV files and keeps a running energy-averaged level. AccumulateLEQ
 * folds per-sample LAeq values into one-minute levels, stored in a 60-slot ring.
 * CalculateLEQfromMinutes derives 15, 30 and 60-minute levels from that ring. ResetLeq clears this
 * shared state and is needed before each new series, as DataFileBin calls it per file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;

namespace ElreTec.Controller
{
    public class DataFileCommon
    {
        /// <summary>
        /// Minute of the previous call; -1 makes the first call always close a minute.
        /// </summary>
        private int oldMinute = -1;
        /// <summary>
        /// Ring slot that receives the next one-minute level; it wraps from 59 to 0.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Number of samples summed into the current minute.
        /// </summary>
        private int counter = 0;
        private float leq1min = 0;
        /// <summary>
        /// Ring of the last 60 one-minute levels in dB; unfilled slots hold 0.
        /// </summary>
        private float[] _leqMins = new float[60];

        /// <summary>
        /// Writes per-day files like DataFileBin's version, but it creates the folder first and
        /// writes zero levels as empty fields. Entries for one date must be contiguous, because
        /// returning to a date recreates its file.
        /// </summary>
        public void AddMeasurementsToFile(string destBase, List<LogMeasurement> measurements)
        {
            string folderName = Path.GetDirectoryName(destBase);
            string filenameBase = Path.GetFileNameWithoutExtension(destBase);
            if (measurements.Count > 0)
            {
                Directory.CreateDirectory(folderName);
                System.Globalization.CultureInfo ci = Helpers.GetCulture();
                string listSep = ci.TextInfo.ListSeparator;
                DateTime tmpDT = DateTime.MinValue;
                string destfilename = folderName + "\\" + filenameBase + String.Format("-{0:yyyy-MM-dd}.csv", tmpDT);

                List<string> times = new List<string>();
                string wrt = "";
                foreach (LogMeasurement lm in measurements)
                {
                    if (tmpDT.Date != lm.Time.Date)
                    {
                        if (wrt != "")
                        {
                            File.AppendAllText(destfilename, wrt);
                        }
                        destfilename = folderName + "\\" + filenameBase + String.Format("-{0:yyyy-MM-dd}.csv", lm.Time);
                        // File.Delete does nothing when the file is missing, so no existence check
                        // is needed.
                        File.Delete(destfilename);
                        File.WriteAllText(destfilename, ElreTec.Model.Common.LogHeaderSlow + "\r\n");
                        wrt = "";
                    }

                    tmpDT = lm.Time;
                    wrt += tmpDT.ToShortDateString() + listSep + tmpDT.ToLongTimeString() + listSep + tmpDT.Millisecond.ToString();
                    // An exact 0 becomes an empty field, and the separator still keeps the columns
                    // aligned.
                    if (lm.LAF == 0.0f)
                    {
                        wrt += listSep;
                    }
                    else
                    {
                        wrt += String.Format(ci, "{0}{1:0.0}", listSep, lm.LAF);
                    }
                    if (lm.LAeq == 0.0f)
                    {
                        wrt += listSep;
                    }
                    else
                    {
                        wrt += String.Format(ci, "{0}{1:0.0}", listSep, lm.LAeq);
                    }
                    if (lm.LAS == 0.0f)
                    {
                        wrt += listSep;
                    }
                    else
                    {
                        wrt += String.Format(ci, "{0}{1:0.0}", listSep, lm.LAS);
                    }
                    if (lm.LCpeak == 0.0f)
                    {
                        wrt += listSep;
                    }
                    else
                    {
                        wrt += String.Format(ci, "{0}{1:0.0}", listSep, lm.LCpeak);
                    }

                    if (lm.LEQ15 == 0.0f)
                    {
                        wrt += listSep;
                    }
                    else
                    {
                        wrt += String.Format(ci, "{0}{1:0.0}", listSep, lm.LEQ15);

                    }
                    if (lm.LEQ60 == 0.0f)
                    {
                        wrt += listSep;
                    }
                    else
                    {
                        wrt += String.Format(ci, "{0}{1:0.0}", listSep, lm.LEQ60);
                    }
                    wrt += String.Format(ci, "{0}{1}{0}{2}{0}{3}{0}{4}", listSep, lm.PeakCounters[0], lm.PeakCounters[1], lm.PeakCounters[2], lm.PeakCounters[3]);
                    if (lm.LCeq == 0.0f)
                    {
                        wrt += listSep;
                    }
                    else
                    {
                        wrt += String.Format(ci, "{0}{1:0.0}", listSep, lm.LCeq);
                    }
                    wrt += "\r\n";
                }
                File.AppendAllText(destfilename, wrt);
            }
        }

        public void ResetLeq(){
            this.oldMinute = -1;
            for(int i = 0 ; i < this._leqMins.Length;i++){
                this._leqMins[i] = 0.0f;
            }
            this.index = 0;
            this.counter = 0;
            this.leq1min = 0.0f;
        }


        /// <summary>
        /// Returns null unless dt.Minute differs from the previous call's minute. In that case it
        /// closes a minute, using energy averaging: the mean of 10^(L/10), then 10 * log10. The
        /// sample that triggers the change is counted in the minute being closed.
        /// </summary>
        public float[] AccumulateLEQ(DateTime dt, float laeq )
        {
            float[] LEQs = null;
            leq1min += (float)Math.Pow(10, laeq / 10);
            counter++;

            if (this.oldMinute != dt.Minute)
            {
                LEQs = new float[3];
                // A first call with laeq 60 gives 10 * log10(10^6 / 1) = 60, which is stored in
                // slot 0.
                leq1min = (float)(10 * Math.Log10(leq1min / counter));
                counter = 0;
                this._leqMins[index] = leq1min;

                // The result array holds the 15, 30 and 60-minute levels ending at the slot just
                // written.
                LEQs[0] = CalculateLEQfromMinutes(this._leqMins, index, 15);
                LEQs[1] = CalculateLEQfromMinutes(this._leqMins, index, 30);
                LEQs[2] = CalculateLEQfromMinutes(this._leqMins, index, 60);
                index++;
                if (index >= this._leqMins.Length)
                {
                    index = 0;
                }
            }
            this.oldMinute = dt.Minute;

            return LEQs;
        }

        /// <summary>
        /// Walks back from currentIndex over `minutes` slots, wrapping from 0 to the last slot, and
        /// energy-averages them. For slots of 60 and 70 dB over 2 minutes, (10^6 + 10^7) / 2 =
        /// 5.5e6, which gives 67.4 dB. Unfilled slots count as 0 dB, an energy of 1, and still
        /// weigh in.
        /// </summary>
        private float CalculateLEQfromMinutes(float[] leqMinutes, int currentIndex, int minutes)
        {
            float leq = 0;
            for (int i = 0; i < minutes; i++)
            {
                leq += (float)Math.Pow(10, leqMinutes[currentIndex] / 10);
                currentIndex--;
                if (currentIndex < 0)
                {
                    currentIndex = leqMinutes.Length - 1;
                }
            }
            leq = (float)(10 * Math.Log10(leq / minutes));
            return leq;
        }

    }
}
