/*
 * Renders a wiremap diagram from WiremapData: each wire is a horizontal row with the near end on
 * the left and the far end on the right. OnRender first rebuilds the per-render state from
 * DrawType: the row count in _noWire and, for types with fewer than four pairs, the row-to-wire
 * maps. It then draws in layers, and each layer sits above the earlier ones: labels and straight
 * or broken segments, then split links, then crossed routes, then short dots. Every draw helper
 * places its shapes through GetWirePoint, so all geometry scales with ActualWidth, ActualHeight
 * and the current _noWire.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Twilight.Infrastructure.Models;

namespace Twilight.Control
{
    /// <summary>
    /// A render-only element: all output comes from OnRender, and every registered property uses
    /// AffectsRender, so any property change redraws the diagram.
    /// </summary>
    public class WiremapPresenter : FrameworkElement
    {
        /// <summary>
        /// Selects how many rows OnRender draws and which WireDatas entries they show: 9, 8, 5, 3
        /// or 2 rows, in enum order from Copper4Pairs.
        /// </summary>
        public enum DrawWireType
        {
            Copper4PairsNoShield,
            Copper4Pairs,
            Copper2Pairs,
            Copper1Pair,
            COAX,
        }

        /// <summary>
        /// Named anchor positions along a row, which GetWirePoint turns into pixel points; every
        /// Start member lies on the left half and every End member mirrors it on the right.
        /// </summary>
        private enum WireCoordinates
        {
            Start,
            End,
            StartInterconnection,
            EndInterconnection,
            StartSplitConnection,
            EndSplitConnection,
            StartLabel,
            EndLabel,
            StartInterconnectionLabel,
            EndInterconnectionLabel,
        }

        /// <summary>
        /// Rendering reads Data.WireDatas by index, so it must have an entry at every index the
        /// draw type uses: 0–8 for Copper4Pairs, 0–7 for Copper4PairsNoShield, and 4 and 5 (plus 8
        /// for pair types) otherwise.
        /// </summary>
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(WiremapData), typeof(WiremapPresenter), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        [Category("Data")]
        [Description("Get or set the wiremap data")]
        public WiremapData Data
        {
            get { return (WiremapData)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        /// <summary>
        /// Nine brushes indexed like WireDatas. Each one fades vertically from white through the
        /// colour and back; only the 0–1 part of the -0.5…1.5 stop range is inside the brush, so
        /// the pure colour lies at the centre. Replacing an element of this collection is not a
        /// property change, so on its own it does not trigger a redraw.
        /// </summary>
        public static readonly DependencyProperty StrokesProperty = DependencyProperty.Register("Strokes", typeof(ObservableCollection<Brush>), typeof(WiremapPresenter), new FrameworkPropertyMetadata(new ObservableCollection<Brush>(new[]
        {
            new LinearGradientBrush(new GradientStopCollection(new [] { new GradientStop(Brushes.White.Color, -0.5), new GradientStop(Brushes.Orange.Color, 0.5), new GradientStop(Brushes.White.Color, 1.5) }), new Point(0.5, 0), new Point(0.5, 1)),
            new LinearGradientBrush(new GradientStopCollection(new [] { new GradientStop(Brushes.White.Color, -0.5), new GradientStop(Brushes.Orange.Color, 0.5), new GradientStop(Brushes.White.Color, 1.5) }), new Point(0.5, 0), new Point(0.5, 1)),
            new LinearGradientBrush(new GradientStopCollection(new [] { new GradientStop(Brushes.White.Color, -0.5), new GradientStop(Brushes.Green.Color, 0.5), new GradientStop(Brushes.White.Color, 1.5) }), new Point(0.5, 0), new Point(0.5, 1)),
            new LinearGradientBrush(new GradientStopCollection(new [] { new GradientStop(Brushes.White.Color, -0.5), new GradientStop(Brushes.Green.Color, 0.5), new GradientStop(Brushes.White.Color, 1.5) }), new Point(0.5, 0), new Point(0.5, 1)),
            new LinearGradientBrush(new GradientStopCollection(new [] { new GradientStop(Brushes.White.Color, -0.5), new GradientStop(Brushes.Blue.Color, 0.5), new GradientStop(Brushes.White.Color, 1.5) }), new Point(0.5, 0), new Point(0.5, 1)),
            new LinearGradientBrush(new GradientStopCollection(new [] { new GradientStop(Brushes.White.Color, -0.5), new GradientStop(Brushes.Blue.Color, 0.5), new GradientStop(Brushes.White.Color, 1.5) }), new Point(0.5, 0), new Point(0.5, 1)),
            new LinearGradientBrush(new GradientStopCollection(new [] { new GradientStop(Brushes.White.Color, -0.5), new GradientStop(Brushes.Brown.Color, 0.5), new GradientStop(Brushes.White.Color, 1.5) }), new Point(0.5, 0), new Point(0.5, 1)),
            new LinearGradientBrush(new GradientStopCollection(new [] { new GradientStop(Brushes.White.Color, -0.5), new GradientStop(Brushes.Brown.Color, 0.5), new GradientStop(Brushes.White.Color, 1.5) }), new Point(0.5, 0), new Point(0.5, 1)),  
            new LinearGradientBrush(new GradientStopCollection(new [] { new GradientStop(Brushes.White.Color, -0.5), new GradientStop(Brushes.Black.Color, 0.5), new GradientStop(Brushes.White.Color, 1.5) }), new Point(0.5, 0), new Point(0.5, 1)),
        }), FrameworkPropertyMetadataOptions.AffectsRender));

        [Category("Appearance")]
        [Description("Get or set the wiremap strokes color")]
        public ObservableCollection<Brush> Strokes
        {
            get { return (ObservableCollection<Brush>)GetValue(StrokesProperty); }
            set { SetValue(StrokesProperty, value); }
        }

        /// <summary>
        /// Scales more than line width: label and DTF text use twice this as font size, and short
        /// and split dots use half of it as radius.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(WiremapPresenter), new FrameworkPropertyMetadata(5.0, FrameworkPropertyMetadataOptions.AffectsRender));

        [Category("Appearance")]
        [Description("Get or set the wiremap strokes thickness")]
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Defaults to Copper4Pairs; OnRender reads this first to size the rows and build the wire
        /// maps.
        /// </summary>
        public static readonly DependencyProperty DrawTypeProperty = DependencyProperty.Register("DrawType", typeof(DrawWireType), typeof(WiremapPresenter), new FrameworkPropertyMetadata(DrawWireType.Copper4Pairs, FrameworkPropertyMetadataOptions.AffectsRender));

        [Category("Appearance")]
        [Description("Get or set the wiremap draw type")]
        public DrawWireType DrawType
        {
            get { return (DrawWireType)GetValue(DrawTypeProperty); }
            set { SetValue(DrawTypeProperty, value); }
        }

        /// <summary>
        /// Only gates the distance text that DrawConnections and DrawLess4PairsConnections write on
        /// broken wires; the shield wave's own numbers do not depend on it.
        /// </summary>
        public static readonly DependencyProperty ShowDTFProperty = DependencyProperty.Register("ShowDTF", typeof(bool), typeof(WiremapPresenter), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        [Category("Appearance")]
        [Description("Get or set visibility of DTF")]
        public bool ShowDTF
        {
            get { return (bool)GetValue(ShowDTFProperty); }
            set { SetValue(ShowDTFProperty, value); }
        }

        /// <summary>
        /// OnRender draws the AC shield wave only when this is false.
        /// </summary>
        public static readonly DependencyProperty ShowShieldProperty = DependencyProperty.Register("ShowShield", typeof(bool), typeof(WiremapPresenter), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        [Category("Appearance")]
        [Description("Get or set visibility of Shield")]
        public bool ShowShield
        {
            get { return (bool)GetValue(ShowShieldProperty); }
            set { SetValue(ShowShieldProperty, value); }
        }

        /// <summary>
        /// Row count for the current render, set at the start of OnRender. It is also the index of
        /// the spare bottom row that DrawACShield uses, because GetWirePoint divides the height
        /// into _noWire + 1 rows.
        /// </summary>
        private int _noWire = 0;
        /// <summary>
        /// Display row → WireDatas index for Copper2Pairs, Copper1Pair and COAX; it stays empty for
        /// the four-pair types, whose rows equal their indices.
        /// </summary>
        private Dictionary<int, int> _wiremapping = new Dictionary<int, int>();
        /// <summary>
        /// WireDatas index → display row, the reverse of _wiremapping, used to find the row of a
        /// wire named by a connection value.
        /// </summary>
        private Dictionary<int, int> _wiremappingInv = new Dictionary<int, int>();
        /// <summary>
        /// Horizontal pixels kept free at each end for the row labels; wire lines start at this x
        /// and end this far from the right edge.
        /// </summary>
        private const double LabelWidth = 20;

        /// <summary>
        /// Rebuilds all per-render state, then draws. The row loops are split into separate passes
        /// because later drawing covers earlier drawing. Crossed routes must come after every row's
        /// straight segments, and short dots must come last, or a later row would paint over them.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            // Both maps are cleared on every render so entries from the previous draw type never
            // leak in; for the four-pair types they stay empty.
            _wiremapping.Clear();
            _wiremappingInv.Clear();
            // Restores the blue brush at index 5 on every render, because the COAX case replaces
            // it with black; without this reset, leaving COAX would keep the black wire.
            Strokes[5] = new LinearGradientBrush(new GradientStopCollection(new [] { new GradientStop(Brushes.White.Color, -0.5), new GradientStop(Brushes.Blue.Color, 0.5), new GradientStop(Brushes.White.Color, 1.5) }), new Point(0.5, 0), new Point(0.5, 1));
            switch (DrawType)
            {
                case DrawWireType.Copper4Pairs:
                    _noWire = 9;
                    break;
                case DrawWireType.Copper4PairsNoShield:
                    _noWire = 8;
                    break;
                case DrawWireType.Copper2Pairs:
                    _noWire = 5;
                    _wiremapping.Add(0, 0);
                    _wiremapping.Add(1, 1);
                    _wiremapping.Add(2, 2);
                    _wiremapping.Add(3, 3);
                    _wiremapping.Add(4, 8);

                    // Builds a new inverse dictionary rather than filling the cleared one, so the
                    // Clear above acts on whatever instance the last render left.
                    _wiremappingInv = _wiremapping.ToDictionary(key => key.Value, value => value.Key);
                    break;
                case DrawWireType.Copper1Pair:
                    _noWire = 3;
                    if (Data != null)
                    {
                        // These labels are written into the Data object itself, not only onto the
                        // drawing; the rows then show "1" and "2" for WireDatas 4 and 5.
                        Data.WireDatas[4].Label = "1";
                        Data.WireDatas[5].Label = "2";
                    }

                    _wiremapping.Add(0, 4);
                    _wiremapping.Add(1, 5);
                    _wiremapping.Add(2, 8);

                    _wiremappingInv = _wiremapping.ToDictionary(key => key.Value, value => value.Key);
                    break;
                case DrawWireType.COAX:
                    _noWire = 2;
                    if (Data != null)
                    {
                        Data.WireDatas[4].Label = "1";
                        // The "S" label also turns off the distance text for this row, because
                        // DrawLess4PairsConnections skips DTF on any label containing "S".
                        Data.WireDatas[5].Label = "S";
                    }
                    // Wire 5 is drawn black for COAX; the reset at the top of OnRender undoes this
                    // on the next render of another type.
                    Strokes[5] = new LinearGradientBrush(new GradientStopCollection(new [] { new GradientStop(Brushes.White.Color, -0.5), new GradientStop(Brushes.Black.Color, 0.5), new GradientStop(Brushes.White.Color, 1.5) }), new Point(0.5, 0), new Point(0.5, 1));

                    _wiremapping.Add(0, 4);
                    _wiremapping.Add(1, 5);
                    
                    _wiremappingInv = _wiremapping.ToDictionary(key => key.Value, value => value.Key);
                    break;
            }
            
            if (Data != null)
            {
                switch (DrawType)
                {
                    case DrawWireType.Copper4Pairs:
                        for (var idx = 0; idx < _noWire; idx++)
                        {
                            var wireData = Data.WireDatas[idx];
                            DrawLabels(dc, idx, wireData);
                            DrawConnections(dc, idx, wireData);
                            DrawSplitConnections(dc, idx, wireData);
                        }

                        // Crossed routes are drawn in their own pass after all straight segments,
                        // so that no later row's full line covers a diagonal.
                        for (var idx = 0; idx < _noWire; idx++)
                        {
                            var wireData = Data.WireDatas[idx];
                            DrawRemoteConnections(dc, idx, wireData);
                        }

                        // Short dots are drawn last so they sit on top of every line.
                        for (var idx = 0; idx < _noWire; idx++)
                        {
                            var wireData = Data.WireDatas[idx];
                            DrawShortPoints(dc, idx, wireData);
                        }

                        // The shield wave goes in row _noWire, the spare row below the last wire.
                        if (!ShowShield)
                            DrawACShield(dc, Data.ACShieldLocalDTF, Data.ACShieldRemoteDTF);
                        break;
                    case DrawWireType.Copper2Pairs:
                    case DrawWireType.Copper1Pair:
                    case DrawWireType.COAX:
                        for (var idx = 0; idx < _noWire; idx++)
                        {
                            // Rows are numbered 0.._noWire-1 on screen, but the data comes from
                            // the mapped WireDatas index. For example, with Copper1Pair, row 2
                            // shows WireDatas[8].
                            var wireData = Data.WireDatas[_wiremapping[idx]];
                            DrawLabels(dc, idx, wireData);
                            DrawLess4PairsConnections(dc, idx, wireData);
                        }

                        for (var idx = 0; idx < _noWire; idx++)
                        {
                            var wireData = Data.WireDatas[_wiremapping[idx]];
                            DrawLess4PairsRemoteConnections(dc, idx, wireData);
                        }

                        for (var idx = 0; idx < _noWire; idx++)
                        {
                            var wireData = Data.WireDatas[_wiremapping[idx]];
                            DrawLess4PairsShortPoints(dc, idx, wireData);
                        }

                        if (!ShowShield)
                            DrawACShield(dc, Data.ACShieldLocalDTF, Data.ACShieldRemoteDTF);
                        break;
                    // Reached for Copper4PairsNoShield: the same layers as Copper4Pairs over 8
                    // rows, but without the shield wave.
                    default:
                        for (var idx = 0; idx < _noWire; idx++)
                        {
                            var wireData = Data.WireDatas[idx];
                            DrawLabels(dc, idx, wireData);
                            DrawConnections(dc, idx, wireData);
                            DrawSplitConnections(dc, idx, wireData);
                        }

                        for (var idx = 0; idx < _noWire; idx++)
                        {
                            var wireData = Data.WireDatas[idx];
                            DrawRemoteConnections(dc, idx, wireData);
                        }

                        for (var idx = 0; idx < _noWire; idx++)
                        {
                            var wireData = Data.WireDatas[idx];
                            DrawShortPoints(dc, idx, wireData);
                        }
                        break;
                }
            }
            else
            {
                // Without data only a centred red message is drawn; the maps and the label writes
                // above still ran.
                var ft = new FormattedText("No Wiremap", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Roboto"), 32, Brushes.Red);
                dc.DrawText(ft, new Point((ActualWidth - ft.Width) / 2, (ActualHeight - ft.Height) / 2));
            }
        }

        /// <summary>
        /// Draws a sine wave from each end of the spare bottom row, with its value written next to
        /// it. A side is drawn only when its value is below 99999, so either side can be missing on
        /// its own.
        /// </summary>
        private void DrawACShield(DrawingContext dc, double aCShieldLocalDTF, double aCShieldRemoteDTF)
        {
            var pen = new Pen(Brushes.Red, StrokeThickness);
            var localLinePoints = GetWirePoint(_noWire, _noWire, WireCoordinates.Start);
            var remoteLinePoints = GetWirePoint(_noWire, _noWire, WireCoordinates.End);

            // With ActualHeight 200 and 9 rows: 200 / 9 / 2 * 0.7 ≈ 7.78, truncated to 7 pixels,
            // which keeps the wave inside about 70% of half a row.
            var yAmplitude = (int) (ActualHeight / _noWire / 2 * 0.7);
            // The cast applies to ActualWidth before the division, so this is integer division: a
            // width of 410 gives 20 pixels, one full sine period.
            var xWidth = (int) ActualWidth / 20;

            if (aCShieldLocalDTF < 99999)
            {
                dc.DrawGeometry(null, pen, DrawSineWave(localLinePoints, xWidth, yAmplitude));
                var sftext = new FormattedText(aCShieldLocalDTF.ToString("0.00"), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Roboto"), StrokeThickness * 2, Brushes.Red);
                dc.DrawText(sftext, GetWirePoint(_noWire, _noWire, WireCoordinates.StartInterconnectionLabel));
            }
            if (aCShieldRemoteDTF < 99999)
            {
                dc.DrawGeometry(null, pen, DrawSineWave(remoteLinePoints, xWidth, yAmplitude, true));
                // A right-to-left FormattedText is laid out leftwards from its origin, so the
                // remote value ends at the anchor inside the right side.
                var eftext = new FormattedText(aCShieldRemoteDTF.ToString("0.00"), CultureInfo.CurrentCulture, FlowDirection.RightToLeft, new Typeface("Roboto"), StrokeThickness * 2, Brushes.Red);
                dc.DrawText(eftext, GetWirePoint(_noWire, _noWire, WireCoordinates.EndInterconnectionLabel));
            }
        }

        /// <summary>
        /// Builds an open polyline of one sine period, one segment per pixel across width. Positive
        /// sine values add to Y, so the first half-period bends downward on screen. With isMirror
        /// the wave runs leftwards from point, which lets the remote wave start at the right edge.
        /// A width of 0 gives a figure with no segments.
        /// </summary>
        private Geometry DrawSineWave(Point point, int width, int height, bool isMirror = false)
        {
            var pathGeo = new PathGeometry();
            var pathFigure = new PathFigure {StartPoint = point, IsClosed = false};
            for (var x = 0; x < width; x++)
            {
                // The phase is x * 2π / width. With width 20, x = 5 gives sin(π/2) = 1, so the
                // point lies a full height below the start.
                var lineSegment = new LineSegment(new Point(isMirror ? point.X - x : point.X + x, point.Y + height * Math.Sin((x * 2 * Math.PI) / width)), true);
                pathFigure.Segments.Add(lineSegment);
            }

            pathGeo.Figures.Add(pathFigure);

            return pathGeo;
        }

        /// <summary>
        /// For each connection value of 31 or more, the partner row is value − 31. The current
        /// wire's colour is drawn on the partner row between 40% and 60% of the width. Thin black
        /// links with dots join it to the current row's 30% and 70% points. DrawConnections leaves
        /// the middle of such a row empty, because a split value makes IsClosedConnection false.
        /// </summary>
        private void DrawSplitConnections(DrawingContext dc, int idx, WireData wireData)
        {
            var ellipsePen = new Pen(Brushes.Black, 1);
            var ellipseRadius = StrokeThickness / 2;
            for (var connectionIdx = 0; connectionIdx < wireData.WireConnections.Count; connectionIdx++)
            {
                var connection = wireData.WireConnections[connectionIdx];
                if ((int) connection >= 31)
                {
                    // The colour and dash pattern belong to the current wire, not the partner. For
                    // example, wire 1 with value 33 draws Strokes[1] on row 2.
                    var pen = new Pen(Strokes[idx], StrokeThickness);
                    if (idx%2 == 0 && idx != 8) pen.DashStyle = new DashStyle(new[] {2d}, 0);
                    var currentLocalConnection = GetWirePoint(idx, _noWire, WireCoordinates.StartInterconnection);
                    var currentRemoteConnection = GetWirePoint(idx, _noWire, WireCoordinates.EndInterconnection);
                    var localConnection = GetWirePoint((int) connection - 31, _noWire, WireCoordinates.StartSplitConnection);
                    var remoteConnection = GetWirePoint((int) connection - 31, _noWire, WireCoordinates.EndSplitConnection);
                    dc.DrawLine(pen, localConnection, remoteConnection);
                    dc.DrawLine(ellipsePen, currentLocalConnection, localConnection);
                    dc.DrawEllipse(Brushes.Black, ellipsePen, currentLocalConnection, ellipseRadius, ellipseRadius);
                    dc.DrawEllipse(Brushes.Black, ellipsePen, localConnection, ellipseRadius, ellipseRadius);
                    dc.DrawLine(ellipsePen, remoteConnection, currentRemoteConnection);
                    dc.DrawEllipse(Brushes.Black, ellipsePen, remoteConnection, ellipseRadius, ellipseRadius);
                    dc.DrawEllipse(Brushes.Black, ellipsePen, currentRemoteConnection, ellipseRadius, ellipseRadius);
                }
            }
        }

        /// <summary>
        /// For values 21–29, the target wire is value − 21. Its colour is drawn on the current
        /// row's far segment, then diagonally from 70% of the current row back to 30% of the target
        /// row, then along the target's near segment. This shows the target wire arriving at the
        /// current pin at the far end.
        /// </summary>
        private void DrawRemoteConnections(DrawingContext dc, int idx, WireData wireData)
        {
            var wpen = new Pen(Brushes.White, StrokeThickness);
            for (var connectionIdx = 0; connectionIdx < wireData.WireConnections.Count; connectionIdx++)
            {
                var connection = wireData.WireConnections[connectionIdx];
                if ((int) connection >= 21 && (int) connection <= 29)
                {
                    // Pen colour and dashing follow the target wire, using the same even-index
                    // rule as DrawConnections.
                    var pen = new Pen(Strokes[(int) connection - 21], StrokeThickness);
                    if (((int) connection - 21)%2 == 0 && (int) connection - 21 != 8) pen.DashStyle = new DashStyle(new[] {2d}, 0);
                    var currentA = GetWirePoint(idx, _noWire, WireCoordinates.EndInterconnection);
                    var remoteA = GetWirePoint((int) connection - 21, _noWire, WireCoordinates.StartInterconnection);
                    var currentB = GetWirePoint(idx, _noWire, WireCoordinates.End);
                    var remoteB = GetWirePoint((int) connection - 21, _noWire, WireCoordinates.Start);
                    // The white underlay hides the current wire's own colour, drawn earlier on
                    // this segment, so the gaps of a dashed target pen show white rather than the
                    // old colour.
                    dc.DrawLine(wpen, currentB, currentA);
                    dc.DrawLine(pen, currentB, currentA);
                    dc.DrawLine(pen, currentA, remoteA);
                    dc.DrawLine(pen, remoteA, remoteB);
                }
            }
        }

        /// <summary>
        /// The same route as DrawRemoteConnections for the mapped types, but rows are display rows,
        /// so the target row comes from _wiremappingInv.
        /// </summary>
        private void DrawLess4PairsRemoteConnections(DrawingContext dc, int idx, WireData wireData)
        {
            var wpen = new Pen(Brushes.White, StrokeThickness);
            for (var connectionIdx = 0; connectionIdx < wireData.WireConnections.Count; connectionIdx++)
            {
                var connection = wireData.WireConnections[connectionIdx];
                if ((int) connection >= 21 && (int) connection <= 29)
                {
                    // The colour follows the WireDatas index. The row is looked up through the
                    // inverse map, so the crossed wire must be one of the displayed wires. Any other
                    // wire throws KeyNotFoundException. This path never dashes the pen.
                    var pen = new Pen(Strokes[(int) connection - 21], StrokeThickness);
                    var currentA = GetWirePoint(idx, _noWire, WireCoordinates.EndInterconnection);
                    var remoteA = GetWirePoint(_wiremappingInv[(int) connection - 21], _noWire, WireCoordinates.StartInterconnection);
                    var currentB = GetWirePoint(idx, _noWire, WireCoordinates.End);
                    var remoteB = GetWirePoint(_wiremappingInv[(int) connection - 21], _noWire, WireCoordinates.Start);
                    dc.DrawLine(wpen, currentB, currentA);
                    dc.DrawLine(pen, currentB, currentA);
                    dc.DrawLine(pen, currentA, remoteA);
                    dc.DrawLine(pen, remoteA, remoteB);
                }
            }
        }

        /// <summary>
        /// Draws one row in its own colour. It is a full line from Start to End when
        /// IsClosedConnection holds. Otherwise only the two outer parts (to 30% and from 70%) are
        /// drawn, and the distance text may be added.
        /// </summary>
        private void DrawConnections(DrawingContext dc, int idx, WireData wireData)
        {
            var pen = new Pen(Strokes[idx], StrokeThickness);
            // Even indices below 8 get a dash of 2 and a gap of 2 (in units of pen thickness); odd
            // indices and index 8 stay solid.
            if (idx % 2 == 0 && idx != 8) pen.DashStyle = new DashStyle(new[] { 2d }, 0);
            if (!IsClosedConnection(idx, wireData.WireConnections))
            {
                dc.DrawLine(pen, GetWirePoint(idx, _noWire, WireCoordinates.Start), GetWirePoint(idx, _noWire, WireCoordinates.StartInterconnection));
                dc.DrawLine(pen, GetWirePoint(idx, _noWire, WireCoordinates.EndInterconnection), GetWirePoint(idx, _noWire, WireCoordinates.End));

                // After this loop, needDtf is true only if some value lies in 1–19 and none lies
                // in 21–29; the break makes any crossed value win, whatever its position.
                var needDtf = false;
                foreach (var connection in wireData.WireConnections)
                {
                    if ((int) connection >= 21 && (int) connection <= 29)
                    {
                        needDtf = false;
                        break;
                    }
                    
                    if ((int) connection >= 1 && (int) connection <= 19)
                    {
                        needDtf = true;
                    }
                }

                // A label containing "S" never gets the distance text, whatever the connections
                // are.
                if (wireData.Label.Contains("S")) needDtf = false;

                if (needDtf && ShowDTF)
                {
                    var ftext = new FormattedText(wireData.LocalFaultDistance.ToString("0.00"), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Roboto"), StrokeThickness * 2, Brushes.Red);
                    dc.DrawText(ftext, GetWirePoint(idx, _noWire, WireCoordinates.StartInterconnectionLabel));
                }
            }
            else
            {
                // A closed row has no gap, so no distance text is written.
                dc.DrawLine(pen, GetWirePoint(idx, _noWire, WireCoordinates.Start), GetWirePoint(idx, _noWire, WireCoordinates.End));
            }
        }

        /// <summary>
        /// Like DrawConnections, but for a display row of the mapped types. idx is the row, while
        /// wireData already holds the mapped WireDatas entry.
        /// </summary>
        private void DrawLess4PairsConnections(DrawingContext dc, int idx, WireData wireData)
        {
            // The colour comes from the real WireDatas index. For COAX, row 1 uses Strokes[5], the
            // brush made black in OnRender. This path never dashes the pen.
            var pen = new Pen(Strokes[_wiremapping[idx]], StrokeThickness);
            if (!IsClosedConnection(idx, wireData.WireConnections))
            {
                dc.DrawLine(pen, GetWirePoint(idx, _noWire, WireCoordinates.Start), GetWirePoint(idx, _noWire, WireCoordinates.StartInterconnection));
                dc.DrawLine(pen, GetWirePoint(idx, _noWire, WireCoordinates.EndInterconnection), GetWirePoint(idx, _noWire, WireCoordinates.End));

                var needDtf = false;
                foreach (var connection in wireData.WireConnections)
                {
                    if ((int) connection >= 21 && (int) connection <= 29)
                    {
                        needDtf = false;
                        break;
                    }

                    if ((int) connection >= 1 && (int) connection <= 19)
                    {
                        needDtf = true;
                    }
                }

                if (wireData.Label.Contains("S")) needDtf = false;

                if (needDtf && ShowDTF)
                {
                    var ftext = new FormattedText(wireData.LocalFaultDistance.ToString("0.00"), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Roboto"), StrokeThickness * 2, Brushes.Red);
                    dc.DrawText(ftext, GetWirePoint(idx, _noWire, WireCoordinates.StartInterconnectionLabel));
                }
            }
            else
            {
                dc.DrawLine(pen, GetWirePoint(idx, _noWire, WireCoordinates.Start), GetWirePoint(idx, _noWire, WireCoordinates.End));
            }
        }

        /// <summary>
        /// A row counts as closed unless any of its values is OPEN or a split value (31 or more);
        /// an empty list counts as closed.
        /// </summary>
        private bool IsClosedConnection(int idx, List<WireData.Connection> wireConnections)
        {
            foreach (var connection in wireConnections)
            {
                if (connection == WireData.Connection.OPEN || (int) connection >= 31)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the label at both ends of the row, lifted by StrokeThickness. The left copy
        /// starts at x = 0 inside the LabelWidth margin.
        /// </summary>
        private void DrawLabels(DrawingContext dc, int idx, WireData wireData)
        {
            var ftext = new FormattedText(wireData.Label, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Roboto"), StrokeThickness * 2, Brushes.Black);
            dc.DrawText(ftext, GetWirePoint(idx, _noWire, WireCoordinates.StartLabel));
            // Right-to-left flow lays the text out leftwards from the anchor at ActualWidth, so
            // the far label stays inside the right edge.
            ftext = new FormattedText(wireData.Label, CultureInfo.CurrentCulture, FlowDirection.RightToLeft, new Typeface("Roboto"), StrokeThickness * 2, Brushes.Black);
            dc.DrawText(ftext, GetWirePoint(idx, _noWire, WireCoordinates.EndLabel));
        }
        
        /// <summary>
        /// Draws each short as a vertical black bridge with a dot at each end. Values 1–9 mean a
        /// near-end short to wire value − 1, drawn left of the 30% point. Values 11–19 mean a
        /// far-end short to wire value − 11, drawn right of the 70% point. Both rows compute the
        /// same x, so the bridge is vertical, and a short listed on both wires lands on the same
        /// spot twice.
        /// </summary>
        private void DrawShortPoints(DrawingContext dc, int idx, WireData wireData)
        {
            var ellipsePen = new Pen(Brushes.Black, 1);
            var ellipseRadius = StrokeThickness / 2;
            for (var connectionIdx = 0; connectionIdx < wireData.WireConnections.Count; connectionIdx++)
            {
                var connection = wireData.WireConnections[connectionIdx];
                // Crossed (21–29) and split (31+) values are excluded here; they are drawn by
                // their own methods.
                if ((int) connection < 21 && connection != WireData.Connection.OPEN && connection != WireData.Connection.NONE)
                {
                    // x is the lower of the two rows. It adds an extra shift of x + 1 dot
                    // diameters, so bridges that start on different rows do not overlap.
                    var x = Math.Min(idx, (int) connection >= 11 ? (int) connection - 11 : (int) connection - 1);

                    if ((int) connection >= 1 && (int) connection <= 9)
                    {
                        // idx − connection + 1 is idx − (connection − 1), the row distance. For
                        // example, row 1 with value 4 shorts to wire 3: distance 2, x = 1.
                        var currentLocalShortPoints = GetLocalWireShortPoint(idx, _noWire, Math.Abs(idx - (int) connection + 1));
                        var localShortPoints = GetLocalWireShortPoint((int) connection - 1, _noWire, Math.Abs(idx - (int) connection + 1));

                        // Continuing the example with width 1000, 9 rows and thickness 5: the step
                        // is (300 − 20) / 9 ≈ 31.1. Both points sit at 300 − 31.1 = 268.9, then
                        // move 2 × 5 = 10 further left, to 258.9.
                        currentLocalShortPoints.Offset(-(x + 1) * ellipseRadius * 2, 0);
                        localShortPoints.Offset(-(x + 1) * ellipseRadius * 2, 0);
                        dc.DrawLine(ellipsePen, currentLocalShortPoints, localShortPoints);
                        dc.DrawEllipse(Brushes.Black, ellipsePen, currentLocalShortPoints, ellipseRadius, ellipseRadius);
                        dc.DrawEllipse(Brushes.Black, ellipsePen, localShortPoints, ellipseRadius, ellipseRadius);
                    }
                    else if ((int) connection >= 11 && (int) connection <= 19)
                    {
                        // idx − connection + 11 is idx − (connection − 11), the row distance at
                        // the far end.
                        var currentRemoteShortPoints = GetRemoteWireShortPoint(idx, _noWire, Math.Abs(idx - (int) connection + 11));
                        var remoteShortPoints = GetRemoteWireShortPoint((int) connection - 11, _noWire, Math.Abs(idx - (int) connection + 11));

                        // The far-end bridges move rightwards by the same amount as the near-end
                        // ones move left, so the two sides mirror each other.
                        currentRemoteShortPoints.Offset((x + 1) * ellipseRadius * 2, 0);
                        remoteShortPoints.Offset((x + 1) * ellipseRadius * 2, 0);
                        dc.DrawLine(ellipsePen, currentRemoteShortPoints, remoteShortPoints);
                        dc.DrawEllipse(Brushes.Black, ellipsePen, currentRemoteShortPoints, ellipseRadius, ellipseRadius);
                        dc.DrawEllipse(Brushes.Black, ellipsePen, remoteShortPoints, ellipseRadius, ellipseRadius);
                    }
                }
            }
        }

        /// <summary>
        /// Same bridges as DrawShortPoints for the mapped types; partner rows and distances come
        /// from _wiremappingInv, so a short to a wire that is not displayed throws
        /// KeyNotFoundException.
        /// </summary>
        private void DrawLess4PairsShortPoints(DrawingContext dc, int idx, WireData wireData)
        {
            var ellipsePen = new Pen(Brushes.Black, 1);
            var ellipseRadius = StrokeThickness / 2;
            for (var connectionIdx = 0; connectionIdx < wireData.WireConnections.Count; connectionIdx++)
            {
                var connection = wireData.WireConnections[connectionIdx];
                if ((int) connection < 21 && connection != WireData.Connection.OPEN && connection != WireData.Connection.NONE)
                {
                    // x is taken from the display rows of both wires, so a link reported from both
                    // wires gets the same outward shift.
                    var x = Math.Min(idx, (int) connection >= 1 && (int) connection <= 9 ? _wiremappingInv[(int) connection - 1] : (int) connection >= 11 && (int) connection <= 19 ? _wiremappingInv[(int) connection - 11] : idx);
                    // Here the distance is between display rows, not WireDatas indices. For
                    // example, with Copper2Pairs, a short from row 3 to wire 8 (row 4) has
                    // distance 1.
                    if ((int) connection >= 1 && (int) connection <= 9)
                    {
                        var currentLocalShortPoints = GetLocalWireShortPoint(idx, _noWire, Math.Abs(idx - _wiremappingInv[(int) connection - 1]));
                        var localShortPoints = GetLocalWireShortPoint(_wiremappingInv[(int) connection - 1], _noWire, Math.Abs(idx - _wiremappingInv[(int) connection - 1]));

                        currentLocalShortPoints.Offset(-(x + 1) * ellipseRadius * 2, 0);
                        localShortPoints.Offset(-(x + 1) * ellipseRadius * 2, 0);
                        dc.DrawLine(ellipsePen, currentLocalShortPoints, localShortPoints);
                        dc.DrawEllipse(Brushes.Black, ellipsePen, currentLocalShortPoints, ellipseRadius, ellipseRadius);
                        dc.DrawEllipse(Brushes.Black, ellipsePen, localShortPoints, ellipseRadius, ellipseRadius);
                    }
                    else if ((int) connection >= 11 && (int) connection <= 19)
                    {
                        var currentRemoteShortPoints = GetRemoteWireShortPoint(idx, _noWire, Math.Abs(idx - _wiremappingInv[(int) connection - 11]));
                        var remoteShortPoints = GetRemoteWireShortPoint(_wiremappingInv[(int) connection - 11], _noWire, Math.Abs(idx - _wiremappingInv[(int) connection - 11]));

                        currentRemoteShortPoints.Offset((x + 1) * ellipseRadius * 2, 0);
                        remoteShortPoints.Offset((x + 1) * ellipseRadius * 2, 0);
                        dc.DrawLine(ellipsePen, currentRemoteShortPoints, remoteShortPoints);
                        dc.DrawEllipse(Brushes.Black, ellipsePen, currentRemoteShortPoints, ellipseRadius, ellipseRadius);
                        dc.DrawEllipse(Brushes.Black, ellipsePen, remoteShortPoints, ellipseRadius, ellipseRadius);
                    }
                }
            }
        }

        /// <summary>
        /// Divides the height into maxNoWire + 1 equal rows and centres row currentWire in its
        /// slot. The named anchor then picks the x: LabelWidth or its mirror, 30%/70%, 40%/60%, or
        /// the label points.
        /// </summary>
        private Point GetWirePoint(int currentWire, int maxNoWire, WireCoordinates wireCoordinate)
        {
            // With ActualHeight 200 and 9 wires, each row is 20 pixels. Row 0 is at y 10, row 8 at
            // y 170, and the spare row 9 used for the shield is at y 190.
            var heightPerLine = ActualHeight / (maxNoWire + 1);

            switch (wireCoordinate)
            {
                case WireCoordinates.Start:
                    return new Point(LabelWidth, heightPerLine * (currentWire + 0.5));
                case WireCoordinates.End:
                    return new Point(ActualWidth - LabelWidth, heightPerLine * (currentWire + 0.5));
                case WireCoordinates.StartInterconnection:
                    return new Point(ActualWidth * 0.3, heightPerLine * (currentWire + 0.5));
                case WireCoordinates.EndInterconnection:
                    return new Point(ActualWidth - ActualWidth * 0.3, heightPerLine * (currentWire + 0.5));
                case WireCoordinates.StartSplitConnection:
                    return new Point(ActualWidth * 0.4, heightPerLine * (currentWire + 0.5));
                case WireCoordinates.EndSplitConnection:
                    return new Point(ActualWidth - ActualWidth * 0.4, heightPerLine * (currentWire + 0.5));
                case WireCoordinates.StartLabel:
                    // Label anchors are raised by StrokeThickness so the text sits above the line
                    // rather than on it.
                    return new Point(0, heightPerLine * (currentWire + 0.5) - StrokeThickness);
                case WireCoordinates.EndLabel:
                    return new Point(ActualWidth, heightPerLine * (currentWire + 0.5) - StrokeThickness);
                case WireCoordinates.StartInterconnectionLabel:
                    {
                        // The distance text starts LabelWidth inside the 30% point and above the
                        // line, on the empty part of a broken row.
                        var p = GetWirePoint(currentWire, maxNoWire, WireCoordinates.StartInterconnection);
                        p.Offset(LabelWidth, -StrokeThickness);
                        return p;
                    }

                case WireCoordinates.EndInterconnectionLabel:
                    {
                        var p = GetWirePoint(currentWire, maxNoWire, WireCoordinates.EndInterconnection);
                        p.Offset(-LabelWidth, -StrokeThickness);
                        return p;
                    }
            }

            // Reached only for an anchor outside the named cases; it gives (0, 0).
            return new Point();
        }

        /// <summary>
        /// Steps left from the 30% point by (shortRange − 1) equal steps; each step is 1/maxNoWire
        /// of the gap between Start and the 30% point. Shorts between rows further apart therefore
        /// sit further left, and adjacent rows (range 1) sit at the 30% point itself.
        /// </summary>
        private Point GetLocalWireShortPoint(int currentWire, int maxNoWire, int shortRange)
        {
            var basePoint = GetWirePoint(currentWire, maxNoWire, WireCoordinates.Start);
            var currentPoint = GetWirePoint(currentWire, maxNoWire, WireCoordinates.StartInterconnection);
            // A range equal to maxNoWire + 1 would reach Start, so the step keeps every real row
            // distance inside the near segment.
            var changeVal = (currentPoint.X - basePoint.X) / maxNoWire;

            currentPoint.Offset(-changeVal * (shortRange - 1), 0);
            return currentPoint;
        }

        /// <summary>
        /// The mirror of GetLocalWireShortPoint: steps right from the 70% point by (shortRange − 1)
        /// steps of the same size, (0.3 × width − LabelWidth) / maxNoWire.
        /// </summary>
        private Point GetRemoteWireShortPoint(int currentWire, int maxNoWire, int shortRange)
        {
            var startPoint = GetWirePoint(currentWire, maxNoWire, WireCoordinates.EndInterconnection);
            var basePoint = GetWirePoint(currentWire, maxNoWire, WireCoordinates.End);
            var changeVal = (basePoint.X - startPoint.X) / maxNoWire;

            startPoint.Offset(changeVal * (shortRange - 1), 0);
            return startPoint;
        }
    }
}
