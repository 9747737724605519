/*
 * Holds the index, title, unit and measurement type that describe one logged measurement, as plain
 * get-and-set properties.
 */
using ElreTec.Model;
using static ElreTec.Model.Common;
using System;

namespace ElreTec.Controller
{
    public class LoggedMeasurement
    {
        string _title;
        string _unit;
        int _index;
        Common.Measurement _measurement;

        public int Index { get => _index; set => _index = value; }
        public string Title { get => _title; set => _title = value; }
        public string Unit { get => _unit;  set => _unit = value; }

        public Common.Measurement Measurement { get => _measurement; set => _measurement = value; }
    }
}
