// Stand-in for the Syncfusion chart for ASP.NET (Syncfusion.Web.UI.WebControls.Chart.ChartWebControl
// and the Syncfusion.Windows.Forms.Chart, Syncfusion.Drawing and Syncfusion.Web.UI types around it),
// a licensed package that is not served here. It holds only the members that wpt_graph.ascx.dev.cs
// uses. Colours, fonts, ranges and zoom are kept but not drawn: the control renders plainly as HTML
// (title, axis titles and, for each series, its name and a table of its points), with each X label
// taken by raising ChartFormatAxisLabel and, when ShowToolTips, each tooltip by raising the series'
// PrepareStyle.
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Web;
using System.Web.UI;

namespace Syncfusion.Drawing
{
    /// <summary>
    /// Renders a chart as nested HTML. Render writes the chart's div and headings, then takes the
    /// series in collection order and passes each to RenderSeries. RenderSeries asks the series'
    /// IChartSeriesModel for Count and, for each row index, for GetXData and GetY, writing one
    /// table row per point and showing only the first Y value; a series with no SeriesModel shows
    /// zero points. An X value that is a DateTime goes to the ChartFormatAxisLabel handlers as an
    /// OLE Automation date, and their Label is used only if a handler sets Handled. Each tooltip is
    /// read from a new ChartStyleInfo built for that point, so nothing set on the series' own Style
    /// appears in the output. All text is HTML-encoded, and null is written as empty.
    /// </summary>
    public enum GradientStyle
    {
        None,
        Horizontal,
        Vertical
    }

    public class BrushInfo
    {
        public BrushInfo(GradientStyle style, Color foreColor, Color backColor)
        {
            GradientStyle = style;
            ForeColor = foreColor;
            BackColor = backColor;
        }

        public GradientStyle GradientStyle { get; }
        public Color ForeColor { get; }
        public Color BackColor { get; }
    }
}

namespace Syncfusion.Windows.Forms
{
    // The caller imports this namespace but uses nothing from it; this class only makes it exist.
    public static class NamespaceMarker
    {
    }
}

namespace Syncfusion.Web.UI
{
    public enum ImageProviderOutputFormat
    {
        Png,
        Jpeg,
        Gif,
        Bmp
    }
}

namespace Syncfusion.Web.UI.WebControls.Shared
{
    public class CallbackEventArgs : EventArgs
    {
    }
}

namespace Syncfusion.Windows.Forms.Chart
{
    using Syncfusion.Drawing;

    public enum ChartSeriesType
    {
        Line,
        Column,
        Bar,
        Area,
        Scatter
    }

    public enum ChartColorPalette
    {
        Default,
        Custom
    }

    public enum ChartLegendRepresentationType
    {
        None,
        Rectangle,
        Line
    }

    public enum ChartAxisRangeType
    {
        Auto,
        Set
    }

    public enum ChartValueType
    {
        Double,
        DateTime
    }

    public enum ChartLabelIntersectAction
    {
        None,
        Rotate,
        Wrap
    }

    public enum ChartSymbolShape
    {
        None,
        Circle,
        Square
    }

    public enum ChartOrientation
    {
        Horizontal,
        Vertical
    }

    public class MinMaxInfo
    {
        public MinMaxInfo(double min, double max, double interval)
        {
            Min = min;
            Max = max;
            Interval = interval;
        }

        public double Min { get; }
        public double Max { get; }
        public double Interval { get; }
    }

    public class ChartLineInfo
    {
        public Color ForeColor { get; set; } = Color.Black;
        public DashStyle DashStyle { get; set; } = DashStyle.Solid;
    }

    public class ChartAxis
    {
        public string Title { get; set; } = "";
        public MinMaxInfo Range { get; set; }
        public ChartAxisRangeType RangeType { get; set; } = ChartAxisRangeType.Auto;
        public ChartLineInfo GridLineType { get; } = new ChartLineInfo();
        public ChartLineInfo LineType { get; } = new ChartLineInfo();
        public Color TickColor { get; set; } = Color.Black;
        public Size TickSize { get; set; }
        public Size SmallTickSize { get; set; }
        public bool HidePartialLabels { get; set; }
        public ChartValueType ValueType { get; set; } = ChartValueType.Double;
        public bool LabelRotate { get; set; }
        public int LabelRotateAngle { get; set; }
        public StringAlignment LabelAlignment { get; set; } = StringAlignment.Center;
        public ChartLabelIntersectAction LabelIntersectAction { get; set; }
        public Font Font { get; set; }
        public float ZoomFactor { get; set; } = 1f;
    }

    public class ChartArea
    {
        public BrushInfo BackInterior { get; set; }
    }

    public class ChartLegend
    {
        public bool Visible { get; set; } = true;
        public string Text { get; set; } = "";
        public ChartLegendRepresentationType RepresentationType { get; set; } = ChartLegendRepresentationType.Rectangle;
        public bool ShowSymbol { get; set; }
    }

    public class ChartBorderInfo
    {
        public Color Color { get; set; } = Color.Empty;
    }

    public class ChartSymbolInfo
    {
        public Size Size { get; set; }
        public ChartSymbolShape Shape { get; set; } = ChartSymbolShape.None;
        public Color Color { get; set; } = Color.Empty;
        public ChartBorderInfo Border { get; } = new ChartBorderInfo();

        public void ResetColor()
        {
            Color = Color.Empty;
        }
    }

    // The look of a series, or of one point when handed to PrepareStyle.
    public class ChartStyleInfo
    {
        public ChartSymbolInfo Symbol { get; } = new ChartSymbolInfo();
        public bool DisplayText { get; set; }
        public string ToolTip { get; set; } = "";
    }

    // What a series reads its points from.
    public interface IChartSeriesModel
    {
        int Count { get; }
        object GetXData(int index);
        double[] GetY(int index);
    }

    // Reads the points straight from the rows of the DataTable it is given.
    public class ChartOversizedDataBindModel : IChartSeriesModel
    {
        private readonly DataTable objTable;
        private readonly string strXColumn;
        private readonly string strYColumn;

        public ChartOversizedDataBindModel(Syncfusion.Web.UI.WebControls.Chart.ChartWebControl chart, DataTable table, string xColumn, string yColumn)
        {
            objTable = table ?? new DataTable();
            strXColumn = xColumn;
            strYColumn = yColumn;
        }

        public int Count
        {
            get { return objTable.Rows.Count; }
        }

        // The X value as a DateTime (DateTime.MinValue when empty).
        public object GetXData(int index)
        {
            object objX = objTable.Rows[index][strXColumn];
            if (objX == null || objX == DBNull.Value)
            {
                return DateTime.MinValue;
            }
            return Convert.ToDateTime(objX);
        }

        // The Y value as a one-element array (0 when empty).
        public double[] GetY(int index)
        {
            object objY = objTable.Rows[index][strYColumn];
            if (objY == null || objY == DBNull.Value || Convert.ToString(objY).Trim() == "")
            {
                return new double[] { 0 };
            }
            return new double[] { Convert.ToDouble(objY) };
        }
    }

    public class ChartPrepareStyleInfoEventArgs : EventArgs
    {
        public ChartPrepareStyleInfoEventArgs(ChartStyleInfo style, int index)
        {
            Style = style;
            Index = index;
        }

        public ChartStyleInfo Style { get; }
        public int Index { get; }
        public bool Handled { get; set; }
    }

    public delegate void ChartPrepareStyleInfoHandler(object sender, ChartPrepareStyleInfoEventArgs args);

    public class ChartFormatAxisLabelEventArgs : EventArgs
    {
        public ChartFormatAxisLabelEventArgs(ChartOrientation orientation, double value)
        {
            AxisOrientation = orientation;
            Value = value;
        }

        public ChartOrientation AxisOrientation { get; }
        public double Value { get; }
        public string Label { get; set; } = "";
        public bool Handled { get; set; }
    }

    public delegate void ChartFormatAxisLabelEventHandler(object sender, ChartFormatAxisLabelEventArgs e);

    public class ChartSeries
    {
        public ChartSeries(string name, ChartSeriesType type)
        {
            Name = name ?? "";
            Text = Name;
            Type = type;
        }

        public string Name { get; set; }
        public string Text { get; set; }
        public ChartSeriesType Type { get; set; }
        public IChartSeriesModel SeriesModel { get; set; }
        public ChartStyleInfo Style { get; } = new ChartStyleInfo();
        public Color BackColor { get; set; } = Color.Empty;
        public string PointsToolTipFormat { get; set; } = "";

        public event ChartPrepareStyleInfoHandler PrepareStyle;

        // The style of one point: a fresh style that the PrepareStyle handlers may fill in.
        internal ChartStyleInfo GetPointStyle(int index)
        {
            ChartPrepareStyleInfoEventArgs args = new ChartPrepareStyleInfoEventArgs(new ChartStyleInfo(), index);
            PrepareStyle?.Invoke(this, args);
            return args.Style;
        }
    }

    public class ChartSeriesCollection : Collection<ChartSeries>
    {
        // Nothing is drawn until the control renders, so an update needs no batching.
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }
    }
}

namespace Syncfusion.Web.UI.WebControls.Chart
{
    using Syncfusion.Drawing;
    using Syncfusion.Windows.Forms.Chart;

    public class ChartWebRegionMouseArgs : EventArgs
    {
    }

    public class DrillUpDownEventArg : EventArgs
    {
    }

    public delegate void ChartWebRegionMouseEventHandler(object sender, ChartWebRegionMouseArgs e);

    public delegate void DrillUpDownEventHandler(object sender, DrillUpDownEventArg e);

    public delegate void CallbackEventHandler(object sender, Syncfusion.Web.UI.WebControls.Shared.CallbackEventArgs e);

    public class ChartWebControl : System.Web.UI.WebControls.WebControl
    {
        public ChartSeriesCollection Series { get; } = new ChartSeriesCollection();
        public Color[] CustomPalette { get; set; } = new Color[0];
        public ChartColorPalette Palette { get; set; } = ChartColorPalette.Default;
        public BrushInfo BackInterior { get; set; }
        public ChartArea ChartArea { get; } = new ChartArea();
        public BrushInfo ChartInterior { get; set; }
        public ChartAxis PrimaryXAxis { get; } = new ChartAxis();
        public ChartAxis PrimaryYAxis { get; } = new ChartAxis();
        public ChartLegend Legend { get; } = new ChartLegend();
        public string Text { get; set; } = "";
        public SmoothingMode SmoothingMode { get; set; } = SmoothingMode.Default;
        public bool CalcRegions { get; set; }
        public bool ShowToolTips { get; set; }
        public bool AutoTempFileCleanUp { get; set; }
        public Syncfusion.Web.UI.ImageProviderOutputFormat OutputFormat { get; set; } = Syncfusion.Web.UI.ImageProviderOutputFormat.Png;
        public float ZoomOutIncrement { get; set; } = 1f;

        public event ChartFormatAxisLabelEventHandler ChartFormatAxisLabel;

        // Declared so that the markup may wire them (OnChartRegionClick, OnRefreshCallback,
        // OnDrillUpDownClick); the plain rendering has no regions to click, so they never fire.
#pragma warning disable CS0067
        public event ChartWebRegionMouseEventHandler ChartRegionClick;
        public event CallbackEventHandler RefreshCallback;
        public event DrillUpDownEventHandler DrillUpDownClick;
#pragma warning restore CS0067

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "chart");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            WriteElement(writer, "h3", "chart-title", Text);
            WriteElement(writer, "p", "chart-xaxis", "X axis: " + PrimaryXAxis.Title);
            WriteElement(writer, "p", "chart-yaxis", "Y axis: " + PrimaryYAxis.Title);

            foreach (ChartSeries objSeries in Series)
            {
                RenderSeries(writer, objSeries);
            }

            writer.RenderEndTag();
        }

        private void RenderSeries(HtmlTextWriter writer, ChartSeries objSeries)
        {
            IChartSeriesModel objModel = objSeries.SeriesModel;
            int intCount = objModel == null ? 0 : objModel.Count;

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "series");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            WriteElement(writer, "h4", null, objSeries.Text + " (" + intCount + " points)");

            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            WriteElement(writer, "th", null, "X");
            WriteElement(writer, "th", null, "Y");
            if (ShowToolTips)
            {
                WriteElement(writer, "th", null, "ToolTip");
            }
            writer.RenderEndTag();

            for (int intIndex = 0; intIndex < intCount; intIndex++)
            {
                object objX = objModel.GetXData(intIndex);
                double[] dblY = objModel.GetY(intIndex);

                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                WriteElement(writer, "td", null, GetXLabel(objX));
                WriteElement(writer, "td", null, dblY.Length > 0 ? dblY[0].ToString() : "");
                if (ShowToolTips)
                {
                    WriteElement(writer, "td", null, objSeries.GetPointStyle(intIndex).ToolTip);
                }
                writer.RenderEndTag();
            }

            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        // The label of an X value: what a ChartFormatAxisLabel handler sets, else its own text.
        private string GetXLabel(object objX)
        {
            if (objX is DateTime && ChartFormatAxisLabel != null)
            {
                ChartFormatAxisLabelEventArgs args = new ChartFormatAxisLabelEventArgs(ChartOrientation.Horizontal, ((DateTime)objX).ToOADate());
                ChartFormatAxisLabel(this, args);
                if (args.Handled)
                {
                    return args.Label;
                }
            }
            return Convert.ToString(objX);
        }

        // One element on one line, so that its text is not broken by the writer's indentation.
        private static void WriteElement(HtmlTextWriter writer, string strTag, string strClass, string strText)
        {
            writer.WriteBeginTag(strTag);
            if (strClass != null)
            {
                writer.WriteAttribute("class", strClass);
            }
            writer.Write(HtmlTextWriter.TagRightChar);
            writer.Write(HttpUtility.HtmlEncode(strText ?? ""));
            writer.WriteEndTag(strTag);
        }
    }
}
