/*
 * Draws a wire map of a cable test into a PNG file and returns its path. GetWiremapDrawing sets
 * the colour list and the row layout for the chosen DrawWireType. It then draws in three passes
 * over the rows, each on top of the last: labels and straight wires (plus split detours for
 * four-pair types), then crossed connections from the remote side, then short links with dots. An
 * optional shield marker goes on the row below the last wire. All positions come from
 * GetWirePoint, and types with fewer than four pairs draw a subset of wires translated through
 * _wiremapping and its inverse.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Twilight.Infrastructure.Extensions;
using Twilight.Infrastructure.Models;
using Twilight.Module.Presentation.Models;
using Twilight.Module.Report.Models;

namespace Twilight.Module.Report.Services
{
    public partial class WiremapDrawing : IWiremapDrawing
    {
        /// <summary>
        /// Maps a drawn row to an index into Data.WireDatas and Strokes. It is filled only for
        /// Copper2Pairs, Copper1Pair and COAX and is cleared at the start of every drawing; for
        /// Copper1Pair, rows 0, 1 and 2 show wires 4, 5 and 8.
        /// </summary>
        private Dictionary<int, int> _wiremapping = new Dictionary<int, int>();
        /// <summary>
        /// Inverse of _wiremapping, from wire index to row, used to find where a connection code's
        /// target wire is drawn. A target missing from it makes the lookup throw
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<int, int> _wiremappingInv = new Dictionary<int, int>();
        /// <summary>
        /// Number of rows drawn. It is also the divisor in GetWirePoint and in the short-point
        /// spacing, and it is the row index DrawACShield uses, one past the last wire.
        /// </summary>
        private int _noWire;
        /// <summary>
        /// Copy of the showDTF argument, read by the connection methods to decide whether fault
        /// distances are printed.
        /// </summary>
        private bool _showDTF;

        /// <summary>
        /// Fixed x stops along a row, used by GetWirePoint. All stops on a row share its y, except
        /// the label stops, which sit StrokeThickness higher.
        /// </summary>
        enum WireCoordinates
        {
            Start = 0,
            End = 1,
            StartInterconnection = 2,
            EndInterconnection = 3,
            StartSplitConnection = 4,
            EndSplitConnection = 5,
            StartLabel = 6,
            EndLabel = 7,
            StartInterconnectionLabel = 8,
            EndInterconnectionLabel = 9
        }

        /// <summary>
        /// One brush per wire index, 0 to 8, with index 8 black in every scheme. The list is
        /// replaced at the start of each GetWiremapDrawing call, so values a caller sets beforehand
        /// do not survive it.
        /// </summary>
        public List<Brush> Strokes { get; set; }

        /// <summary>
        /// Horizontal inset of the wire ends from each edge, and also the shift of the distance
        /// labels away from the interconnection stops.
        /// </summary>
        public float LabelWidth { get; set; }

        public float StrokeThickness { get; set; }

        /// <summary>
        /// Bitmap size in pixels, 360 by 100 by default and truncated to int when the bitmap is
        /// created; all coordinates scale from these values.
        /// </summary>
        public float ActualHeight { get; set; }

        public float ActualWidth { get; set; }

        public int FontSize { get; set; }

        private WiremapData Data { get; set; }

        /// <summary>
        /// The stroke list set here has the same colour order as the T568A branch of
        /// GetWiremapDrawing.
        /// </summary>
        public WiremapDrawing()
        {
            ActualHeight = 100;
            ActualWidth = 360;
            StrokeThickness = 3;
            LabelWidth = 12;
            FontSize = 6;
            Strokes = new List<Brush>(new Brush[]
            {
                new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Green, Color.White),
                new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Green, Color.White),
                new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Orange, Color.White),
                new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Orange, Color.White),
                new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Blue, Color.White),
                new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Blue, Color.White),
                new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Brown, Color.White),
                new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Brown, Color.White),
                new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Black, Color.White)
            });
        }

        /// <summary>
        /// Builds the image for one test. The file name comes from TempPath, and the PNG is saved
        /// there before the path is returned.
        /// </summary>
        public string GetWiremapDrawing(WiremapData wiremapData, bool isT568A, bool is1000BaseT, DrawWireType drawType, bool showDTF)
        {
            Data = wiremapData;
            string filePath = TempPath.GetTempFileName();
            Bitmap b = new Bitmap((int)ActualWidth, (int)ActualHeight);
            _showDTF = showDTF;

            Graphics g = Graphics.FromImage(b);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.InterpolationMode = InterpolationMode.High;

            
            Strokes = new List<Brush>();
            // isT568A takes precedence over is1000BaseT when both are true. Each scheme supplies
            // eight brushes in wire order, and the black brush for index 8 is appended after the
            // branch.
            if (isT568A)
            {
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Green, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Green, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Orange, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Orange, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Blue, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Blue, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Brown, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Brown, Color.White));
            }
            else if (is1000BaseT)
            {
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Orange, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Orange, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Green, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Blue, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Brown, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Brown, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Green, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Blue, Color.White));
            }
            else
            {
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Orange, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Orange, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Green, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Green, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Blue, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Blue, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Brown, Color.White));
                Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Brown, Color.White));
            }

            Strokes.Add(new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Black, Color.White));

            _wiremapping.Clear();
            _wiremappingInv.Clear();
            // Index 5 is forced to blue in every scheme before the draw-type switch, which turns
            // the 1000BaseT scheme's second brown into blue; COAX then overrides the same slot
            // with black.
            Strokes[5] = new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Blue, Color.White);
            switch (drawType)
            {
                // Four-pair types draw Data.WireDatas[0] to [_noWire - 1] directly, so
                // Copper4Pairs reads nine entries and Copper4PairsNoShield eight.
                case DrawWireType.Copper4Pairs:
                    _noWire = 9;
                    break;

                case DrawWireType.Copper4PairsNoShield:
                    _noWire = 8;
                    break;

                // Rows 0 to 3 are wires 0 to 3 and row 4 is wire 8, so the inverse maps 8 back to
                // row 4.
                case DrawWireType.Copper2Pairs:
                    _noWire = 5;
                    _wiremapping.Add(0, 0);
                    _wiremapping.Add(1, 1);
                    _wiremapping.Add(2, 2);
                    _wiremapping.Add(3, 3);
                    _wiremapping.Add(4, 8);
                    _wiremappingInv = _wiremapping.ToDictionary(key => key.Value, value => value.Key);
                    break;

                case DrawWireType.Copper1Pair:
                    _noWire = 3;
                    Data.WireDatas[4].Label = "1";
                    Data.WireDatas[5].Label = "2";
                    _wiremapping.Add(0, 4);
                    _wiremapping.Add(1, 5);
                    _wiremapping.Add(2, 8);
                    _wiremappingInv = _wiremapping.ToDictionary(key => key.Value, value => value.Key);
                    break;

                // Two rows, wires 4 and 5, relabelled 1 and S. The S label means no fault
                // distances are printed for the second row, and that row's brush is black instead
                // of blue.
                case DrawWireType.COAX:
                    _noWire = 2;
                    Data.WireDatas[4].Label = "1";
                    Data.WireDatas[5].Label = "S";
                    Strokes[5] = new LinearGradientBrush(new PointF(0.5f, 0), new PointF(0.5f, 1), Color.Black, Color.White);
                    _wiremapping.Add(0, 4);
                    _wiremapping.Add(1, 5);
                    _wiremappingInv = _wiremapping.ToDictionary(key => key.Value, value => value.Key);
                    break;
            }

            // For the types that do not relabel wires, null data leaves the bitmap blank, and it
            // is still saved and returned.
            if (Data != null)
            {
                switch (drawType)
                {
                    case DrawWireType.Copper2Pairs:
                    case DrawWireType.Copper1Pair:
                    case DrawWireType.COAX:
                        // Running three loops instead of one means every base wire is drawn before
                        // any remote crossing covers it, and the short links go on top of both.
                        for (int x = 0; x < _noWire; x++)
                        {
                            var wd = Data.WireDatas[_wiremapping[x]];
                            DrawLabels(g, x, wd);
                            DrawLess4PairsConnections(g, x, wd);
                        }
                        for (int x = 0; x < _noWire; x++)
                        {
                            var wd = Data.WireDatas[_wiremapping[x]];
                            DrawLess4PairsRemoteConnections(g, x, wd);
                        }
                        for (int x = 0; x < _noWire; x++)
                        {
                            var wd = Data.WireDatas[_wiremapping[x]];
                            DrawLess4PairsShortPoints(g, x, wd);
                        }
                        // The shield marker appears only when the shield result is not good, and
                        // never for Copper4PairsNoShield or unlisted types.
                        if (!Data.IsACShieldGood)
                        {
                            DrawACShield(g, Data.ACShieldLocalDTF, Data.ACShieldRemoteDTF);
                        }
                        break;
                    case DrawWireType.Copper4Pairs:
                        for (int x = 0; x < _noWire; x++)
                        {
                            WireData wd = Data.WireDatas[x];
                            DrawLabels(g, x, wd);
                            DrawConnections(g, x, wd);
                            DrawSplitConnections(g, x, wd);
                        }
                        for (int x = 0; x < _noWire; x++)
                        {
                            WireData wd = Data.WireDatas[x];
                            DrawRemoteConnections(g, x, wd);
                        }
                        for (int x = 0; x < _noWire; x++)
                        {
                            WireData wd = Data.WireDatas[x];
                            DrawShortPoints(g, x, wd);
                        }
                        if (!Data.IsACShieldGood)
                        {
                            DrawACShield(g, Data.ACShieldLocalDTF, Data.ACShieldRemoteDTF);
                        }
                        break;
                    // Unlisted draw types fall through to the no-shield drawing, with _noWire left
                    // from the previous call, or 0 on the first.
                    default:
                    case DrawWireType.Copper4PairsNoShield:
                        for (int x = 0; x < _noWire; x++)
                        {
                            WireData wd = Data.WireDatas[x];
                            DrawLabels(g, x, wd);
                            DrawConnections(g, x, wd);
                            DrawSplitConnections(g, x, wd);
                        }
                        for (int x = 0; x < _noWire; x++)
                        {
                            WireData wd = Data.WireDatas[x];
                            DrawRemoteConnections(g, x, wd);
                        }
                        for (int x = 0; x < _noWire; x++)
                        {
                            WireData wd = Data.WireDatas[x];
                            DrawShortPoints(g, x, wd);
                        }
                        break;
                }

                
            }

            // Saved as PNG data whatever extension the path from TempPath has.
            b.Save(filePath, System.Drawing.Imaging.ImageFormat.Png);
            return filePath;
        }

        /// <summary>
        /// Draws a red sine marker and a distance on the row below the last wire, once for each
        /// side.
        /// </summary>
        private void DrawACShield(Graphics g, double aCShieldLocalDTF, double aCShieldRemoteDTF)
        {
            Pen pen = new Pen(Brushes.Red, StrokeThickness);
            Font f = new Font("Roboto", FontSize);

            PointF p1, p2;
            p1 = GetWirePoint(_noWire, _noWire, WireCoordinates.Start);
            p2 = GetWirePoint(_noWire, _noWire, WireCoordinates.End);

            // Amplitude and period in pixels. At 100 by 360 with nine rows, height is 100 / 9 / 2
            // * 0.7 ≈ 3.9, truncated to 3, and width is 18.
            int height = (int)(ActualHeight / _noWire / 2 * 0.7);
            int width = (int)ActualWidth / 20;

            // Each side is drawn only when its distance is below 99999. The local wave runs right
            // from the Start stop, and the remote one runs left from the End stop.
            if (aCShieldLocalDTF < 99999)
            {
                g.DrawPath(pen, DrawSineWave(p1, width, height));
                g.DrawString(aCShieldLocalDTF.ToString("0.00"), f, Brushes.Red, GetWirePoint(_noWire, _noWire, WireCoordinates.StartInterconnectionLabel));
            }
            if (aCShieldRemoteDTF < 99999)
            {
                g.DrawPath(pen, DrawSineWave(p2, width, height, true));
                g.DrawString(aCShieldRemoteDTF.ToString("0.00"), f, Brushes.Red, GetWirePoint(_noWire, _noWire, WireCoordinates.EndInterconnectionLabel));
            }
        }

        /// <summary>
        /// Builds one sine period as a polyline of width - 1 one-pixel segments with the given
        /// amplitude, centred on point's y. The mirrored form steps leftwards from point; with
        /// width 18 the x offsets run from 1 to 17, and segment x joins phases x and x + 1 of the
        /// 18 steps per period.
        /// </summary>
        private GraphicsPath DrawSineWave(PointF point, int width, int height, bool isMirror = false)
        {
            GraphicsPath p = new GraphicsPath();
            p.StartFigure();
            for (int x = 1; x < width; x++)
            {
                if (isMirror)
                {
                    p.AddLine(new PointF(point.X - x, (float)(point.Y + height * Math.Sin((x) * 2 * Math.PI / width))), new PointF(point.X - x - 1, (float)(point.Y + height * Math.Sin((x + 1) * 2 * Math.PI / width))));
                }
                else
                {
                    p.AddLine(new PointF(point.X + x - 1, (float)(point.Y + height * Math.Sin((x) * 2 * Math.PI / width))), new PointF(point.X + x, (float)(point.Y + height * Math.Sin((x + 1) * 2 * Math.PI / width))));
                }
            }

            return p;
        }

        /// <summary>
        /// Codes 1 to 9 link this wire to wire code - 1 near the local end, and codes 11 to 19 link
        /// it to wire code - 11 near the remote end. Other codes are ignored here; 20 passes the
        /// first test but matches neither branch.
        /// </summary>
        private void DrawShortPoints(Graphics g, int idx, WireData wireData)
        {
            Pen pen = new Pen(Brushes.Black);
            float dotWidth = StrokeThickness / 2;

            for (int x = 0; x < wireData.WireConnections.Count; x++)
            {
                WireData.Connection conn = wireData.WireConnections[x];
                if ((int)conn < 21 && (int)conn != 10 && (int)conn != 0)
                {
                    // offset is the smaller of the two wire indices, so both ends of a link get
                    // the same horizontal shift, (offset + 1) * 2 * dotWidth, and links that start
                    // from different upper wires sit at different x.
                    int offset = Math.Min(idx, (int)conn >= 11 ? (int)conn - 11 : (int)conn - 1);

                    if ((int)conn >= 1 && (int)conn <= 9)
                    {
                        // Worked example with the defaults and nine rows: idx 0 with code 3
                        // targets wire 2, so the range is 2. The base point is the
                        // StartInterconnection x of 108 minus (108 - 12) / 9 ≈ 10.67, giving
                        // 97.33, and offset 0 then shifts it by 3 to 94.33 on both rows.
                        PointF start = GetLocalWireShortPoint(idx, _noWire, Math.Abs(idx - (int)conn + 1));
                        PointF end = GetLocalWireShortPoint(((int)conn - 1), _noWire, Math.Abs(idx - (int)conn + 1));

                        start = new PointF(start.X - (offset + 1) * dotWidth * 2, start.Y);
                        end = new PointF(end.X - (offset + 1) * dotWidth * 2, end.Y);

                        g.DrawLine(pen, start, end);

                        // DrawEllipse takes the top-left corner, so each dot of diameter dotWidth
                        // sits just below and to the right of the link end.
                        g.DrawEllipse(pen, start.X, start.Y, dotWidth, dotWidth);
                        g.DrawEllipse(pen, end.X, end.Y, dotWidth, dotWidth);
                    }
                    else if ((int)conn >= 11 && (int)conn <= 19)
                    {
                        PointF start = GetRemoteWireShortPoint(idx, _noWire, Math.Abs(idx - (int)conn + 11));
                        PointF end = GetRemoteWireShortPoint(((int)conn - 11), _noWire, Math.Abs(idx - (int)conn + 11));

                        start = new PointF(start.X + (offset + 1) * dotWidth * 2, start.Y);
                        end = new PointF(end.X + (offset + 1) * dotWidth * 2, end.Y);

                        g.DrawLine(pen, start, end);

                        g.DrawEllipse(pen, start.X, start.Y, dotWidth, dotWidth);
                        g.DrawEllipse(pen, end.X, end.Y, dotWidth, dotWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Same link rules as DrawShortPoints, except that the target wire is turned into its drawn
        /// row through _wiremappingInv before every geometry call.
        /// </summary>
        private void DrawLess4PairsShortPoints(Graphics g, int idx, WireData wireData)
        {
            Pen pen = new Pen(Brushes.Black);
            float dotWidth = StrokeThickness / 2;

            for (int x = 0; x < wireData.WireConnections.Count; x++)
            {
                WireData.Connection conn = wireData.WireConnections[x];
                if ((int)conn < 21 && (int)conn != 10 && (int)conn != 0)
                {
                    // For codes outside 1 to 9 and 11 to 19, the offset falls back to idx and no
                    // lookup is made.
                    int offset = Math.Min(idx, (int)conn >= 1 && (int)conn <= 9 ? _wiremappingInv[(int)conn - 1] : (int)conn >= 11 && (int)conn <= 19 ? _wiremappingInv[(int)conn - 11] : idx);

                    if ((int)conn >= 1 && (int)conn <= 9)
                    {
                        PointF start = GetLocalWireShortPoint(idx, _noWire, Math.Abs(idx - _wiremappingInv[(int)conn - 1]));
                        PointF end = GetLocalWireShortPoint(_wiremappingInv[((int)conn - 1)], _noWire, Math.Abs(idx - _wiremappingInv[((int)conn - 1)]));

                        start = new PointF(start.X - (offset + 1) * dotWidth * 2, start.Y);
                        end = new PointF(end.X - (offset + 1) * dotWidth * 2, end.Y);

                        g.DrawLine(pen, start, end);

                        g.DrawEllipse(pen, start.X, start.Y, dotWidth, dotWidth);
                        g.DrawEllipse(pen, end.X, end.Y, dotWidth, dotWidth);
                    }
                    else if ((int)conn >= 11 && (int)conn <= 19)
                    {
                        PointF start = GetRemoteWireShortPoint(idx, _noWire, Math.Abs(idx - _wiremappingInv[(int)conn - 11]));
                        PointF end = GetRemoteWireShortPoint(_wiremappingInv[((int)conn - 11)], _noWire, Math.Abs(idx - _wiremappingInv[((int)conn - 11)]));

                        start = new PointF(start.X + (offset + 1) * dotWidth * 2, start.Y);
                        end = new PointF(end.X + (offset + 1) * dotWidth * 2, end.Y);

                        g.DrawLine(pen, start, end);

                        g.DrawEllipse(pen, start.X, start.Y, dotWidth, dotWidth);
                        g.DrawEllipse(pen, end.X, end.Y, dotWidth, dotWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Starts at the EndInterconnection stop and moves right by one step for each unit of range
        /// beyond 1; a step is the distance to End divided by the row count, so a range of 1 stays
        /// on the stop.
        /// </summary>
        private PointF GetRemoteWireShortPoint(int currentWire, int maxNoWire, int shortRange)
        {

            PointF start = GetWirePoint(currentWire, maxNoWire, WireCoordinates.EndInterconnection);
            PointF end = GetWirePoint(currentWire, maxNoWire, WireCoordinates.End);
            float addOffset = (float)((end.X - start.X) / maxNoWire);
            start = new PointF(start.X + addOffset * (shortRange - 1), start.Y);
            return start;
        }

        /// <summary>
        /// Mirror of GetRemoteWireShortPoint on the local side, moving left from
        /// StartInterconnection toward Start. With the defaults and nine rows, a range of 3 gives
        /// 108 - 2 * 10.67 ≈ 86.67.
        /// </summary>
        private PointF GetLocalWireShortPoint(int currentWire, int maxNoWire, int shortRange)
        {

            PointF start = GetWirePoint(currentWire, maxNoWire, WireCoordinates.Start);
            PointF end = GetWirePoint(currentWire, maxNoWire, WireCoordinates.StartInterconnection);
            float addOffset = (float)((end.X - start.X) / maxNoWire);
            end= new PointF(end.X - addOffset * (shortRange - 1), end.Y);
            return end;
        }

        /// <summary>
        /// Codes 21 to 29 route this wire's remote end to wire code - 21. The path runs from End to
        /// EndInterconnection on this row, across to StartInterconnection on the target row and on
        /// to that row's Start, in the target wire's colour and dash style.
        /// </summary>
        private void DrawRemoteConnections(Graphics g, int idx, WireData wireData)
        {
            Pen noShort = new Pen(Brushes.White, StrokeThickness);
            for (int x = 0; x < wireData.WireConnections.Count; x++)
            {
                WireData.Connection conn = wireData.WireConnections[x];
                if ((int)conn >= 21 && (int)conn <= 29)
                {
                    Pen connSplitPen = new Pen(Strokes[(int)(conn) - 21], StrokeThickness);

                    // Dashing follows the same rule as DrawConnections but is applied to the
                    // target wire: indices 0, 2, 4 and 6 are dashed, and 8 never is.
                    if (((int)(conn) - 21) % 2 == 0 && (int)(conn) - 21 != 8)
                    {
                        connSplitPen.DashStyle = DashStyle.Dash;
                    }
                    PointF start = GetWirePoint(idx, _noWire, WireCoordinates.EndInterconnection);
                    PointF mid = GetWirePoint((int)(conn) - 21, _noWire, WireCoordinates.StartInterconnection);
                    PointF end = GetWirePoint(idx, _noWire, WireCoordinates.End);
                    PointF endp = GetWirePoint((int)(conn) - 21, _noWire, WireCoordinates.Start);
                    // The white pass comes first so that the gaps of a dashed pen show white
                    // rather than the segment already drawn on this row in its own colour.
                    g.DrawLine(noShort, end, start);
                    g.DrawLine(connSplitPen, end, start);
                    g.DrawLine(connSplitPen, start, mid);
                    g.DrawLine(connSplitPen, mid, endp);
                }
            }
        }

        /// <summary>
        /// Same path as DrawRemoteConnections, with the target row taken from _wiremappingInv. No
        /// dashing is applied, and the brush is Strokes at the target wire index, not at its row.
        /// </summary>
        private void DrawLess4PairsRemoteConnections(Graphics g, int idx, WireData wireData)
        {
            Pen noShort = new Pen(Brushes.White, StrokeThickness);
            for (int x = 0; x < wireData.WireConnections.Count; x++)
            {
                WireData.Connection conn = wireData.WireConnections[x];
                if ((int)conn >= 21 && (int)conn <= 29)
                {
                    Pen connSplitPen = new Pen(Strokes[(int)(conn) - 21], StrokeThickness);

                    PointF start = GetWirePoint(idx, _noWire, WireCoordinates.EndInterconnection);
                    PointF mid = GetWirePoint(_wiremappingInv[(int)(conn) - 21], _noWire, WireCoordinates.StartInterconnection);
                    PointF end = GetWirePoint(idx, _noWire, WireCoordinates.End);
                    PointF endp = GetWirePoint(_wiremappingInv[(int)(conn) - 21], _noWire, WireCoordinates.Start);
                    g.DrawLine(noShort, end, start);
                    g.DrawLine(connSplitPen, end, start);
                    g.DrawLine(connSplitPen, start, mid);
                    g.DrawLine(connSplitPen, mid, endp);
                }
            }
        }

        /// <summary>
        /// Codes 31 and above pair this wire with wire code - 31. This wire's colour is drawn over
        /// the middle of the partner's row, between the split stops at 40 % and 60 % of the width,
        /// and black connectors with dots join that piece to this wire's interconnection stops.
        /// </summary>
        private void DrawSplitConnections(Graphics g, int idx, WireData wireData)
        {
            Pen pen = new Pen(Brushes.Black);
            float dotWidth = StrokeThickness / 2;

            for (int x = 0; x < wireData.WireConnections.Count; x++)
            {
                WireData.Connection conn = wireData.WireConnections[x];
                if ((int)conn >= 31)
                {
                    Pen connSplitPen = new Pen(Strokes[idx], StrokeThickness);

                    if (idx % 2 == 0 && idx != 8)
                    {
                        connSplitPen.DashStyle = DashStyle.Dash;
                    }
                    PointF start = GetWirePoint(idx, _noWire, WireCoordinates.StartInterconnection);
                    PointF end = GetWirePoint(idx, _noWire, WireCoordinates.EndInterconnection);
                    PointF midStart = GetWirePoint((int)(conn) - 31, _noWire, WireCoordinates.StartSplitConnection);
                    PointF midEnd = GetWirePoint((int)(conn) - 31, _noWire, WireCoordinates.EndSplitConnection);
                    g.DrawLine(connSplitPen, midStart, midEnd);
                    g.DrawLine(pen, start, midStart);
                    g.DrawEllipse(pen, start.X, start.Y, dotWidth, dotWidth);
                    g.DrawEllipse(pen, midStart.X, midStart.Y, dotWidth, dotWidth);
                    g.DrawLine(pen, midEnd, end);
                    g.DrawEllipse(pen, midEnd.X, midEnd.Y, dotWidth, dotWidth);
                    g.DrawEllipse(pen, end.X, end.Y, dotWidth, dotWidth);
                }
            }
        }

        /// <summary>
        /// Draws one wire of a four-pair type. An open wire (any code equal to 10, or 31 and above)
        /// gets only the two outer segments, which leaves the middle between the interconnection
        /// stops for DrawSplitConnections; otherwise a single line runs from Start to End.
        /// </summary>
        private void DrawConnections(Graphics g, int idx, WireData wireData)
        {
            Font f = new Font("Roboto", FontSize);
            Pen pen = new Pen(Strokes[idx], StrokeThickness);
            // Even indices other than 8 are dashed: 0, 2, 4 and 6 are dashed, while 1, 3, 5, 7 and
            // 8 are solid.
            if (idx % 2 == 0 && idx != 8)
                pen.DashStyle = DashStyle.Dash;
            if (!IsClosedConnection(idx, wireData.WireConnections))
            {
                g.DrawLine(pen, GetWirePoint(idx, _noWire, WireCoordinates.Start), GetWirePoint(idx, _noWire, WireCoordinates.StartInterconnection));
                g.DrawLine(pen, GetWirePoint(idx, _noWire, WireCoordinates.EndInterconnection), GetWirePoint(idx, _noWire, WireCoordinates.End));
                bool drawDTF = false;
                // Distances are printed only if some code is 1 to 19 and none is 21 to 29; the
                // break on a 21 to 29 code clears the flag even after an earlier short code has
                // set it.
                foreach (var conn in wireData.WireConnections)
                {
                    if ((int)conn >= 21 && (int)conn <= 29)
                    {
                        drawDTF = false;
                        break;
                    }
                    if ((int)conn >= 1 && (int)conn <= 19)
                    {
                        drawDTF = true;
                    }
                }

                // Any label containing S suppresses the distances, and _showDTF must also be set
                // for them to print.
                if (wireData.Label.Contains("S"))
                {
                    drawDTF = false;
                }

                if (drawDTF && _showDTF)
                {
                    g.DrawString(wireData.LocalFaultDistance.ToString("0.00"), f, Brushes.Red, GetWirePoint(idx, _noWire, WireCoordinates.StartInterconnectionLabel));
                    g.DrawString(wireData.RemoteFaultDistance.ToString("0.00"), f, Brushes.Red, GetWirePoint(idx, _noWire, WireCoordinates.EndInterconnectionLabel));
                }
            }
            else
            {
                g.DrawLine(pen, GetWirePoint(idx, _noWire, WireCoordinates.Start), GetWirePoint(idx, _noWire, WireCoordinates.End));
            }
        }

        /// <summary>
        /// Variant for types with fewer pairs: idx is a row, the colour comes from the mapped wire
        /// and no dashing is applied. The open, closed and distance rules match DrawConnections.
        /// </summary>
        private void DrawLess4PairsConnections(Graphics g, int idx, WireData wireData)
        {
            Font f = new Font("Roboto", FontSize);
            Pen pen = new Pen(Strokes[_wiremapping[idx]], StrokeThickness);

            if (!IsClosedConnection(idx, wireData.WireConnections))
            {
                g.DrawLine(pen, GetWirePoint(idx, _noWire, WireCoordinates.Start), GetWirePoint(idx, _noWire, WireCoordinates.StartInterconnection));
                g.DrawLine(pen, GetWirePoint(idx, _noWire, WireCoordinates.EndInterconnection), GetWirePoint(idx, _noWire, WireCoordinates.End));
                bool drawDTF = false;
                foreach (var conn in wireData.WireConnections)
                {
                    if ((int)conn >= 21 && (int)conn <= 29)
                    {
                        drawDTF = false;
                        break;
                    }
                    if ((int)conn >= 1 && (int)conn <= 19)
                    {
                        drawDTF = true;
                    }
                }

                if (wireData.Label.Contains("S"))
                {
                    drawDTF = false;
                }

                if (drawDTF && _showDTF)
                {
                    g.DrawString(wireData.LocalFaultDistance.ToString("0.00"), f, Brushes.Red, GetWirePoint(idx, _noWire, WireCoordinates.StartInterconnectionLabel));
                    g.DrawString(wireData.RemoteFaultDistance.ToString("0.00"), f, Brushes.Red, GetWirePoint(idx, _noWire, WireCoordinates.EndInterconnectionLabel));
                }
            }
            else
            {
                g.DrawLine(pen, GetWirePoint(idx, _noWire, WireCoordinates.Start), GetWirePoint(idx, _noWire, WireCoordinates.End));
            }
        }

        /// <summary>
        /// True unless some code is 10 or at least 31; an empty list counts as closed.
        /// </summary>
        private bool IsClosedConnection(int idx, List<WireData.Connection> wireConnections)
        {
            foreach (var conn in wireConnections)
            {
                if ((int)conn == 10 || (int)conn >= 31)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The same label is written at both ends of the row, on the left at x 0 and on the right
        /// at x ActualWidth with right-to-left layout, both StrokeThickness above the wire.
        /// </summary>
        private void DrawLabels(Graphics g, int idx, WireData wireData)
        {
            string label = wireData.Label;
            Font f = new Font("Roboto", FontSize);
            g.DrawString(label, f, Brushes.Black, GetWirePoint(idx, _noWire, WireCoordinates.StartLabel));
            g.DrawString(label, f, Brushes.Black, GetWirePoint(idx, _noWire, WireCoordinates.EndLabel), new StringFormat(StringFormatFlags.DirectionRightToLeft));
        }

        /// <summary>
        /// Rows are spaced ActualHeight / (maxNoWire + 2) apart, and row i is centred at (i + 0.5)
        /// times that pitch. Height 100 with nine rows gives a pitch of about 9.09, row 0 at 4.55
        /// and row 8 at 77.27, which leaves room for shield row 9 at 86.36. At the default sizes
        /// the x stops are Start 12, StartInterconnection 108, StartSplit 144, EndSplit 216,
        /// EndInterconnection 252 and End 348.
        /// </summary>
        private PointF GetWirePoint(int currentWire, int maxNoWire, WireCoordinates wireCoordinate)
        {
            switch (wireCoordinate)
            {
                case WireCoordinates.Start:
                    return new PointF(LabelWidth, ActualHeight / (maxNoWire + 2) * (currentWire + 0.5f));

                case WireCoordinates.End:
                    return new PointF((ActualWidth - LabelWidth), ActualHeight / (maxNoWire + 2) * (currentWire + 0.5f));

                case WireCoordinates.StartInterconnection:
                    return new PointF(ActualWidth * 0.3f, ActualHeight / (maxNoWire + 2) * (currentWire + 0.5f));

                case WireCoordinates.EndInterconnection:
                    return new PointF(ActualWidth - ActualWidth * 0.3f, ActualHeight / (maxNoWire + 2) * (currentWire + 0.5f));

                case WireCoordinates.StartSplitConnection:
                    return new PointF(ActualWidth * 0.4f, ActualHeight / (maxNoWire + 2) * (currentWire + 0.5f));

                case WireCoordinates.EndSplitConnection:
                    return new PointF(ActualWidth - ActualWidth * 0.4f, ActualHeight / (maxNoWire + 2) * (currentWire + 0.5f));

                case WireCoordinates.StartLabel:
                    return new PointF(0f, ActualHeight / (maxNoWire + 2) * (currentWire + 0.5f) - StrokeThickness);


                case WireCoordinates.EndLabel:
                    return new PointF((ActualWidth), ActualHeight / (maxNoWire + 2) * (currentWire + 0.5f) - StrokeThickness);

                // Interconnection labels sit LabelWidth inward from their stop, toward the centre,
                // and StrokeThickness above it.
                case WireCoordinates.StartInterconnectionLabel:
                    PointF p = GetWirePoint(currentWire, maxNoWire, WireCoordinates.StartInterconnection);
                    p = new PointF(p.X + LabelWidth, p.Y - StrokeThickness);
                    return p;

                case WireCoordinates.EndInterconnectionLabel:
                    PointF p1 = GetWirePoint(currentWire, maxNoWire, WireCoordinates.EndInterconnection);
                    p1 = new PointF(p1.X - LabelWidth, p1.Y - StrokeThickness);
                    return p1;

                default:
                    return new Point();
            }
        }
    }
}
