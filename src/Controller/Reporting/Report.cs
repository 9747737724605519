/*
 * Builds a one-page noise report PDF from per-device sound level data. GenerateReport first calls
 * GenerateReportImages, which loads one-minute readings for each device over the requested period.
 * It also fills a shared MeasurementStatistics and renders three chart images.
 * ChangeValuesInCoordinatorPdf then writes those statistics into the form fields of a PDF template
 * and saves the result to a temporary file. AddImages stamps the charts onto page one of that
 * temporary file to produce the final output. The weekly percentage chart is built separately from
 * daily LED percentages and is not part of that flow.
 */
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;

namespace ElreTec.Controller.Reporting
{
	public class Report
	{
		/// <summary>
		/// Pairs a device with one aggregate level, such as its mean over the report period, for
		/// the per-device column chart.
		/// </summary>
		public class UnitMeasurement
		{
			public KnownDevice Device { get; set; }
			public double Value { get; set; }
		}

		/// <summary>
		/// A chart image plus its placement on the PDF page; Left and Top become the absolute
		/// position and Width and Height the box it is scaled into.
		/// </summary>
		public class ImageForPdf
		{
			public Image ImageBmp { get; set; }
			public Rectangle Bounds { get; set; }
		}

		/// <summary>
		/// One reading or aggregate tied to a device and time, used for both report statistics and
		/// weekly merging, where Samples weights the value.
		/// </summary>
		internal class DeviceMeasurementLevel
		{
			public KnownDevice Device { get; set; }
			public DateTime Time { get; set; }
			public double Value { get; set; }
			public int Samples { get; set; }
		}

		/// <summary>
		/// Filled by GenerateReportImages and read by ChangeValuesInCoordinatorPdf to fill the
		/// template's text fields.
		/// </summary>
		internal class MeasurementStatistics
		{
			public DateTime Start { get; set; }
			public DateTime End { get; set; }

			public DeviceMeasurementLevel Lowest { get; set; }
			public DeviceMeasurementLevel Highest { get; set; }
			public List<DeviceMeasurementLevel> Critical { get; set; }
		}

		/// <summary>
		/// Share of one day's samples that fell in each LED band for one device, with Samples used
		/// as the weight when days are merged into weeks.
		/// </summary>
		public class PercentDaily
		{
			public KnownDevice Device { get; set; }
			public DateTime Date { get; set; }
			public float GreenPercent { get; set; }
			public float YellowPercent { get; set; }
			public float RedPercent { get; set; }
			public float LAeq { get; set; }
			public int Samples { get; set; }
		}

		/// <summary>
		/// Draws one device's readings over time with the three band colours split at limit1 and
		/// limit2. Any exception replaces the chart with the no-valid-data image.
		/// </summary>
		public Image CreateSpecialAreaChartSingle(Size size, string title, string yTitle, string xTitle, float limit1, float limit2, Collection<DataPoint> points)
		{
			var chart = new Chart();
			try
			{
				chart.AxisX.AxisType = Chart.Axis.AxisTypes.Xtime;
				chart.AxisX.Title = xTitle;
				chart.AxisY.Title = yTitle;
				chart.AxisY.Interval = 20;

				foreach (DataPoint point in points)
				{
					// Zero and negative readings are left out, so padding points and empty minutes
					// do not pull the curve down to the axis.
					if (point.YValues[0] > 0)
					{
						chart.AddDataPointSingleSeries(DateTime.FromOADate(point.XValue), point.YValues[0]);
					}
				}

				chart.CreateChart(size.Width, size.Height, 0, title, Properties.Resources._1000x464_graf_back);
				chart.GenerateChartSingleSeries(limit1, limit2, Color.FromArgb(230, 71, 188, 96), Color.FromArgb(230, 236, 178, 0), Color.FromArgb(230, 235, 18, 23));

			}
			catch
			{
				chart.SetNoValidDataImage();
			}

			return chart.ChartImage;
		}

		/// <summary>
		/// Draws one column per device, positioned at 1..n with the device name as its label. An
		/// empty list makes Max throw, which falls through to the no-valid-data image.
		/// </summary>
		public Image CreateColumnChart(Size size, string title, string yTitle, string xTitle, float limit1, float limit2, List<UnitMeasurement> measurements)
		{
			var chart = new Chart();
			try
			{
				chart.AxisX.AxisType = Chart.Axis.AxisTypes.Xtext;
				chart.AxisX.Title = xTitle;
				chart.AxisY.Title = yTitle;
				chart.AxisX.Maximum = measurements.Count + 1;

				int i = 1;
				foreach (UnitMeasurement measurement in measurements)
				{
					chart.AddXvalueText(i, measurement.Device.Name);
					i++;
				}

				chart.CreateChart(size.Width, size.Height, 50, title, Properties.Resources._1000x464_graf_back);
				chart.AddLegendsBelow("Your noise limits:", new List<Chart.Legend>()
			{
				new Chart.Legend() { Color = Color.FromArgb(71, 188, 96), Text = $"0-{limit1}dB" },
				new Chart.Legend() { Color = Color.FromArgb(236, 178, 0), Text = $"{limit1}-{limit2}dB" },
				new Chart.Legend() { Color = Color.FromArgb(235, 18, 23), Text = $"above {limit2} dB" }
			});

				// Max over booleans is true when at least one device average is above 10, so the
				// columns are drawn only if some device has a usable level.
				if (measurements.Max(x => x.Value > 10))
				{
					i = 1;
					foreach (UnitMeasurement measurement in measurements)
					{
						// Each column is coloured by band. With limit1 55 and limit2 70, an
						// average of 62 is yellow and 70 is red, because both tests are inclusive.
						Gradients.Gradient gradient = Gradients.GradientFromName("Green");
						if (measurement.Value >= limit2) gradient = Gradients.GradientFromName("Red");
						else if (measurement.Value >= limit1) gradient = Gradients.GradientFromName("Yellow");

						chart.AddColumn(i, measurement.Value, measurement.Device.Name, gradient, false, "");
						i++;
					}
				}
				else
				{
					chart.SetNoValidDataImage();
				}
			}
			catch
			{
				chart.SetNoValidDataImage();
			}

			return chart.ChartImage;
		}

		/// <summary>
		/// Turns daily LED percentages into one column per calendar week, showing the
		/// sample-weighted share of the chosen colour. An empty list throws at Min and yields the
		/// no-valid-data image.
		/// </summary>
		public Image CreateColumnChartPercentWeekly(Size size, string title, string yTitle, string xTitle, List<PercentDaily> measurements, LED category, float limit1, float limit2)
		{
			var chart = new Chart();
			try
			{
				chart.AxisX.AxisType = Chart.Axis.AxisTypes.Xtext;
				chart.AxisX.Title = xTitle;
				chart.AxisY.Title = yTitle;
				chart.AxisY.Maximum = 100;

				var minDate = measurements.Min(x => x.Date);
				var maxDate = measurements.Max(x => x.Date);
				// Columns sit at 1..n, one per calendar week with data, so n + 1 keeps the last one
				// inside the axis. Weeks 10 to 12 give a maximum of 4.
				chart.AxisX.Maximum = measurements.Select(x => x.Date.StartOfWeek()).Distinct().Count() + 1;

				List<DeviceMeasurementLevel> selected = new List<DeviceMeasurementLevel>();
				// Only the percentage for the requested LED colour is copied, keeping each day's
				// sample count as its weight.
				switch (category)
				{
					case LED.Green:
						measurements.ForEach(x => selected.Add(new DeviceMeasurementLevel() { Device = x.Device, Time = x.Date, Value = x.GreenPercent, Samples = x.Samples }));
						break;
					case LED.Yellow:
						measurements.ForEach(x => selected.Add(new DeviceMeasurementLevel() { Device = x.Device, Time = x.Date, Value = x.YellowPercent, Samples = x.Samples }));
						break;
					case LED.Red:
						measurements.ForEach(x => selected.Add(new DeviceMeasurementLevel() { Device = x.Device, Time = x.Date, Value = x.RedPercent, Samples = x.Samples }));
						break;
				}

				//Group by calendar week (its first day), so weeks of different years stay apart
				var groupedSelected = selected.GroupBy(x => x.Time.StartOfWeek(), x => x).ToList();

				// Each week's value is a sample-weighted mean. For example, a day at 50% over 100
				// samples and a day at 20% over 300 samples give (5000 + 6000) / 400 = 27.5%. A
				// week whose sample total is zero ends up as NaN.
				List<DeviceMeasurementLevel> mergedList = new List<DeviceMeasurementLevel>();
				foreach (var group in groupedSelected)
				{
					double sum = 0;
					int totalSamples = 0;

					DateTime date = DateTime.Now;
					foreach (var m in group)
					{
						// The merged entry takes the time of the last day iterated in the group,
						// and that time drives both the week label and the sort order.
						date = m.Time;
						sum += m.Value * m.Samples;
						totalSamples += m.Samples;

					}

					DeviceMeasurementLevel avg = new DeviceMeasurementLevel() { Time = date, Samples = totalSamples, Value = sum / totalSamples };
					mergedList.Add(avg);
				}

				// Sorting newest-first and then reversing leaves the weeks oldest-first, so week
				// labels read left to right in date order.
				mergedList = mergedList.OrderByDescending(q => q.Time).ToList();
				mergedList.Reverse();

				int i = 1;
				foreach (var measurement in mergedList)
				{
					chart.AddXvalueText(i, "Week " + measurement.Time.WeekOfYear().ToString());
					i++;
				}

				// The legend row below the chart is added only when both limits are positive, and
				// in that case CreateChart gets 50 instead of 0.
				if (limit1 > 0 && limit2 > 0)
				{
					chart.CreateChart(size.Width, size.Height, 50, title, Properties.Resources._1000x464_graf_back);
					chart.AddLegendsBelow("Your noise limits:", new List<Chart.Legend>()
				{
					new Chart.Legend() { Color = Color.FromArgb(71, 188, 96), Text = $"0-{limit1}dB" },
					new Chart.Legend() { Color = Color.FromArgb(236, 178, 0), Text = $"{limit1}-{limit2}dB" },
					new Chart.Legend() { Color = Color.FromArgb(235, 18, 23), Text = $"above {limit2} dB" }
				});
				}
				else
				{
					chart.CreateChart(size.Width, size.Height, 0, title, Properties.Resources._1000x464_graf_back);
				}

				i = 1;
				foreach (var measurement in mergedList)
				{
					// A NaN average (a week with zero samples) or a negative one fails the >= 0
					// test and is drawn as a full-height black column with no value label.
					if (measurement.Value != double.NaN && measurement.Value >= 0)
					{
						Gradients.Gradient gradient = Gradients.GradientFromName("Green");
						switch (category)
						{
							case LED.Yellow:
								gradient = Gradients.GradientFromName("Yellow");
								break;
							case LED.Red:
								gradient = Gradients.GradientFromName("Red");
								break;
						}

						chart.AddColumn(i, measurement.Value, measurement.Time.WeekOfYear().ToString(), gradient, true, "%");
						i++;
					}
					else
					{
						Gradients.Gradient gradient = Gradients.GradientFromName("Black");
						chart.AddColumn(i, 100, measurement.Time.WeekOfYear().ToString(), gradient, false, "");
						i++;
					}
				}
			}
			catch
			{
				chart.SetNoValidDataImage();
			}

			return chart.ChartImage;
		}

		/// <summary>
		/// Gathers data for every device across the period, updates measurementStats in place and
		/// returns three images: the per-device averages, then the area charts for the two device
		/// slots. imgSizes must hold at least three sizes. If end is before start, the statistics
		/// are reset and an empty list is returned.
		/// </summary>
		private List<Image> GenerateReportImages(ReportGenerator report, DateTime start, DateTime end, List<Size> imgSizes, MeasurementStatistics measurementStats)
		{
			List<Image> images = new List<Image>();

			// Sentinels: a reading replaces Lowest only if it is above 10 and below this 200, and
			// replaces Highest only if it is above 0 and at most 130.
			measurementStats.Lowest = new DeviceMeasurementLevel() { Value = 200 };
			measurementStats.Highest = new DeviceMeasurementLevel() { Value = 0 };
			measurementStats.Critical = new List<DeviceMeasurementLevel>();

			if (end < start) return images;

			//Get all the dates between start- and end date
			List<DateTime> dates = new List<DateTime>();
			DateTime startDate = start;
			// Lists every calendar day from start to end inclusive. Start Monday 14:00 and end
			// Wednesday 09:00 give three days; the same date twice gives one.
			do
			{
				dates.Add(startDate.Date);
				startDate = startDate.AddDays(1);
			}
			while (startDate.Date <= end.Date);

			//DataFile to read data
			DataFileCsv dataFile = new DataFileCsv();

			//Loop through the measurements from each device
			List<UnitMeasurement> avergageValueForEachKnownDevice = new List<UnitMeasurement>();
			Collection<DataPoint> highestPoints = new Collection<DataPoint>();
			Collection<DataPoint> lowestPoints = new Collection<DataPoint>();
			KnownDevice highestDevice = new KnownDevice();
			KnownDevice lowestDevice = new KnownDevice();

			foreach (KnownDevice device in report.Devices)
			{
				Collection<DataPoint> points = new Collection<DataPoint>();
				try
				{
					//Adding first point for human readability in the chart, so that the chart always starts from 00:00
					points.Add(new DataPoint(report.MeasurementsFrom.ToOADate(), 0));

					try
					{
						// The first day is loaded from the start time, middle days in full, and
						// the last day up to the end time. A single-day report uses start and end
						// times on that one day.
						for (int x = 0; x < dates.Count; x++)
						{
							if (x == 0)
							{
								if (dates.Count == 1) //Only 1 day
								{
									points = dataFile.LoadFromDevice(device, dates, start.TimeOfDay, end.TimeOfDay, Measurement.leq1min);
								}
								else //Report has serveral days, in this case its the first day
								{
									points = dataFile.LoadFromDevice(device, new List<DateTime>() { dates[0] }, start.TimeOfDay, new TimeSpan(23, 59, 59), Measurement.leq1min);
								}
							}
							else if (x == dates.Count - 1)
							{
								//This the last day in the report, so we want to cover the day from 00:00 to the end time
								var dayOfMeasurements2 = dataFile.LoadFromDevice(device, new List<DateTime>() { dates[dates.Count - 1] }, new TimeSpan(0, 0, 0), end.TimeOfDay, Measurement.leq1min);

								if (dayOfMeasurements2 != null)
								{
									// A loaded day whose first point has an X value of 0 is
									// skipped entirely rather than appended.
									if (dayOfMeasurements2[0].XValue != 0)
									{
										foreach (DataPoint p in dayOfMeasurements2)
										{
											points.Add(p);
										}
									}
								}
							}
							else //Also this is for multiple days, but in this case the day is in the middle 
							{
								var dayOfMeasurements = dataFile.LoadFromDevice(device, new List<DateTime>() { dates[x] }, new TimeSpan(0, 0, 0), new TimeSpan(23, 59, 59), Measurement.leq1min);
								if (dayOfMeasurements != null)
								{
									if (dayOfMeasurements[0].XValue != 0)
									{
										foreach (DataPoint p in dayOfMeasurements)
										{
											points.Add(p);
										}
									}
								}
							}
						}
					}
					catch { }

					// Loading errors are swallowed above, so statistics use whatever points were
					// gathered before the failure.
					LEQ mean = new LEQ();
					//Loop through the points to calculate some statistics
					foreach (DataPoint dp in points)
					{
						if (dp.YValues[0] > measurementStats.Highest.Value && dp.YValues[0] <= 130)
						{
							measurementStats.Highest = new DeviceMeasurementLevel() { Device = device, Time = DateTime.FromOADate(dp.XValue), Value = dp.YValues[0] };
						}

						if (dp.YValues[0] < measurementStats.Lowest.Value && dp.YValues[0] > 10)
						{
							measurementStats.Lowest = new DeviceMeasurementLevel() { Device = device, Time = DateTime.FromOADate(dp.XValue), Value = dp.YValues[0] };
						}

						// Every minute above the red threshold is recorded, so one device can add
						// many critical entries; the PDF later counts them per device.
						if (dp.YValues[0] > report.RedStart)
						{
							measurementStats.Critical.Add(new DeviceMeasurementLevel() { Device = device, Time = DateTime.FromOADate(dp.XValue), Value = dp.YValues[0] });
						}

						mean.NewLAEQ(dp.YValues[0], false);
					}
					mean.CalculateMean();

					// The two slots end up holding the highest average and the runner-up. A new
					// top pushes the old top into the second slot, and a mean above the current
					// second average takes that slot. For example, means arriving as 70, 60, 65
					// leave 70 in the highest slot and 65 in the lowest slot.
					if (avergageValueForEachKnownDevice.Count == 0)
					{
						highestPoints = points;
						lowestPoints = points;
						highestDevice = device;
						lowestDevice = device;
					}
					else
					{
						List<UnitMeasurement> sortedList = avergageValueForEachKnownDevice.OrderByDescending(q => q.Value).ToList();
						if (sortedList[0].Value < mean.Mean)
						{
							lowestDevice = highestDevice;
							highestDevice = device;

							lowestPoints = highestPoints;
							highestPoints = points;
						}
						else if (sortedList.Count < 2 || sortedList[1].Value < mean.Mean)
						{
							lowestDevice = device;
							lowestPoints = points;
						}
					}

					// A device is added to the averages only when its processing finishes without
					// an exception; a failure is logged and the device is left out of all charts.
					avergageValueForEachKnownDevice.Add(new UnitMeasurement() { Device = device, Value = mean.Mean });

				}
				catch (Exception ex)
				{
					DebugLog.Log("Exception parsing device " + device.Name + "with date " + dates[0].ToString("yyyy-MM-dd") + " :" + ex.Message);
				}
			}

			images.Add(CreateColumnChart(imgSizes[0], "Average noise level in decibel (dB) for each device", "SPL(dB)", "Device", report.YellowStart, report.RedStart, avergageValueForEachKnownDevice));
			images.Add(CreateSpecialAreaChartSingle(imgSizes[1], "Device " + highestDevice.Name, "SPL(dB)", "Time", report.YellowStart, report.RedStart, highestPoints));
			images.Add(CreateSpecialAreaChartSingle(imgSizes[2], "Device " + lowestDevice.Name, "SPL(dB)", "Time", report.YellowStart, report.RedStart, lowestPoints));

			return images;
		}

		/// <summary>
		/// Requires end not before start, otherwise chartImages is empty and indexing it throws.
		/// Any exception propagates, so true is returned only when every step completes.
		/// </summary>
		public bool GenerateReport(ReportGenerator generator, DateTime start, DateTime end, float limit1, float limit2, string outputPdf)
		{
			bool success = false;
			MeasurementStatistics measurementStats = new MeasurementStatistics();
			measurementStats.Start = start;
			measurementStats.End = end;

			string tempPdfOutput = Path.GetTempPath() + "se-report.pdf";
			// Charts are rendered at these pixel sizes and placed at half size, so the first
			// occupies 488×205 and the other two 227×127 in PDF units.
			List<Image> chartImages = GenerateReportImages(generator, start, end, new List<Size>() { new Size(976, 411), new Size(454, 255), new Size(454, 255) }, measurementStats);
			List<ImageForPdf> imagesForPdf = new List<ImageForPdf>();
			imagesForPdf.Add(new ImageForPdf() { ImageBmp = chartImages[0], Bounds = new Rectangle(55, 351, chartImages[0].Width / 2, chartImages[0].Height / 2) });
			imagesForPdf.Add(new ImageForPdf() { ImageBmp = chartImages[1], Bounds = new Rectangle(55, 184, chartImages[1].Width / 2, chartImages[1].Height / 2) });
			imagesForPdf.Add(new ImageForPdf() { ImageBmp = chartImages[2], Bounds = new Rectangle(314, 184, chartImages[2].Width / 2, chartImages[2].Height / 2) });


			// Form values are written to the temporary file first, because AddImages needs an
			// existing PDF to stamp onto.
			ChangeValuesInCoordinatorPdf(CommonReportTemplatesDir + "report-coordinator.pdf", tempPdfOutput, measurementStats, generator);

			AddImages(tempPdfOutput, outputPdf, imagesForPdf);

			File.Delete(tempPdfOutput);

			foreach (Image image in chartImages)
			{
				image.Dispose();
			}

			success = true;
			return success;
		}

		/// <summary>
		/// Fills template fields whose names contain the given substrings, so one key can match
		/// several of these checks. Flattening then turns the fields into fixed page content.
		/// </summary>
		private void ChangeValuesInCoordinatorPdf(string inputPdf, string outputPdf, MeasurementStatistics measurementStats, ReportGenerator report)
		{
			iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(inputPdf);

			using (iTextSharp.text.pdf.PdfStamper stamper = new iTextSharp.text.pdf.PdfStamper(reader, new FileStream(outputPdf, FileMode.Create)))
			{
				iTextSharp.text.pdf.AcroFields form = stamper.AcroFields;
				var fieldKeys = form.Fields.Keys;

				foreach (string fieldKey in fieldKeys)
				{
					if (fieldKey.Contains("Dato"))
					{
						var now = DateTime.Now;
						// Today's date, formatted as day.month.year with zero padding, for example
						// 05.03.2024.
						form.SetField(fieldKey, String.Format("{0:00}.{1:00}.{2:0000}", now.Day, now.Month, now.Year));
					}
					if (fieldKey.Contains("Afdeling"))
					{
						var now = DateTime.Now;
						form.SetField(fieldKey, report.Name);
					}

					if (fieldKey.Contains("Rapport periode"))
					{
						// A same-day period shows only the two times plus the long date; otherwise
						// each bound shows its time and ISO date.
						if (measurementStats.Start.Date == measurementStats.End.Date)
						{
							form.SetField(fieldKey, $"{measurementStats.Start.ToString("HH:mm:ss")}-{measurementStats.End.ToString("HH:mm:ss")} - {measurementStats.Start.ToLongDateString()}");
						}
						else
						{
							form.SetField(fieldKey, $"{measurementStats.Start.ToString("HH:mm:ss")} {measurementStats.Start.ToString("yyyy-MM-dd")} - {measurementStats.End.ToString("HH:mm:ss")} {measurementStats.End.ToString("yyyy-MM-dd")}");
						}
					}
					if (fieldKey.Contains("Laveste støjniveau"))
					{
						// Device is still null when no reading passed the sentinel tests, meaning
						// no reading was in range.
						if (measurementStats.Lowest.Device != null)
						{
							form.SetField(fieldKey, $"Device {measurementStats.Lowest.Device.Name} at {measurementStats.Lowest.Time.ToString()}, {measurementStats.Lowest.Value:0.0} dB");
						}
						else
						{
							form.SetField(fieldKey, "No valid measurements");
						}
					}
					if (fieldKey.Contains("Højeste støjniveau"))
					{
						if (measurementStats.Highest.Device != null)
						{
							form.SetField(fieldKey, $"Device {measurementStats.Highest.Device.Name} at {measurementStats.Highest.Time.ToString()}, {measurementStats.Highest.Value:0.0} dB");
						}
						else
						{
							form.SetField(fieldKey, "No valid measurements");
						}
					}
					if (fieldKey.Contains("Kritisk støjniveau"))
					{
						if (measurementStats.Critical.Count > 0)
						{
							String text = "";
							// Only devices with more than one critical minute are listed, most
							// frequent first, for example "12 times at device A, 3 times at device
							// B". If every device has just one, the field is set to an empty
							// string.
							var grouped = measurementStats.Critical.GroupBy(x => x.Device.Name);
							grouped = from x in grouped
									  where x.Count() > 1
									  orderby x.Count() descending
									  select x;

							foreach (var group in grouped)
							{
								text += $"{group.Count()} times at device {group.Key}, ";
							}
							text = text.TrimEnd(new char[] { ',', ' ' });

							form.SetField(fieldKey, text);
						}
						else
						{
							form.SetField(fieldKey, "No occurences of critical noise levels in this period");
						}

					}
				}

				stamper.FormFlattening = true;
			}
		}

		/// <summary>
		/// Stamps one image on page one at a fixed position, scaled to fit the width and height of
		/// bounds.
		/// </summary>
		private void AddImage(string inputPdf, string outputPdf, Image imagebmp, Rectangle bounds)
		{
			using (FileStream fs = new FileStream(inputPdf, FileMode.Open))
			{
				using (FileStream fout = new FileStream(outputPdf, FileMode.Create))
				{
					var reader = new iTextSharp.text.pdf.PdfReader(fs);
					iTextSharp.text.pdf.PdfStamper stamp = new iTextSharp.text.pdf.PdfStamper(reader, fout);
					iTextSharp.text.pdf.PdfContentByte cb = stamp.GetOverContent(1);
					var image = ReportingHelpers.PdfImage(imagebmp, ImageFormat.Bmp);
					var rectPdfSize = new iTextSharp.text.Rectangle(bounds.Width, bounds.Height);
					image.SetDpi(300, 300);
					image.ScaleToFit(rectPdfSize.Width, rectPdfSize.Height);
					image.SetAbsolutePosition(55, 351);
					cb.AddImage(image);
					stamp.Close();
				}
			}
		}

		/// <summary>
		/// Copies inputPdf to outputPdf with every image drawn over page one; inputPdf and
		/// outputPdf must be different files.
		/// </summary>
		public void AddImages(string inputPdf, string outputPdf, List<ImageForPdf> images)
		{
			using (FileStream fs = new FileStream(inputPdf, FileMode.Open))
			{
				using (FileStream fout = new FileStream(outputPdf, FileMode.Create))
				{
					var reader = new iTextSharp.text.pdf.PdfReader(fs);
					iTextSharp.text.pdf.PdfStamper stamp = new iTextSharp.text.pdf.PdfStamper(reader, fout);
					iTextSharp.text.pdf.PdfContentByte cb = stamp.GetOverContent(1);
					foreach (var img in images)
					{
						var image = ReportingHelpers.PdfImage(img.ImageBmp, ImageFormat.Bmp);
						var rectPdfSize = new iTextSharp.text.Rectangle(img.Bounds.Width, img.Bounds.Height);
						// The DPI setting only changes the image's nominal resolution; ScaleToFit
						// then shrinks or grows it to fit within the bounds box while keeping its
						// aspect ratio.
						image.SetDpi(300, 300);
						image.ScaleToFit(rectPdfSize.Width, rectPdfSize.Height);
						// iText measures positions from the page's bottom-left corner, so Top acts
						// as the distance of the image's lower edge from the bottom of the page.
						image.SetAbsolutePosition(img.Bounds.Left, img.Bounds.Top);
						cb.AddImage(image);
					}
					// Closing the stamper writes the finished PDF into fout, and it must happen
					// before the using blocks dispose the streams.
					stamp.Close();
				}
			}
		}
	}
}
