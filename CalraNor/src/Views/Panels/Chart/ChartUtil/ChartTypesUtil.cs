/*
 * Maps chart-type names to WinForms chart SeriesChartType values through a static dictionary that
 * the static constructor fills once, before first use. GetTypeByName is the only public entry
 * point. It falls back to Line for any name for which Util.IsNull holds or that is not registered,
 * so callers always get a usable type.
 */
using System.Windows.Forms.DataVisualization.Charting;

namespace CalraNor.Views.Panels.Chart.ChartUtil
{
    using System;
    using System.Collections.Generic;
    using CalraNor.Common.Utils;

    public class ChartTypesUtil
    {
        /// <summary>
        /// Keys use the default case-sensitive string comparer, so "pie" does not match "Pie".
        /// Entries are added only by InitTypes and are never removed.
        /// </summary>
        private static Dictionary<string, SeriesChartType> types = new Dictionary<string, SeriesChartType>();

        static ChartTypesUtil()
        {
            // Runs once, before any static member is used, so GetTypeByName never sees an empty
            // table.
            InitTypes();
        }

        /// <summary>
        /// 根据名称获取类型
        /// </summary>
        public static SeriesChartType GetTypeByName(string name)
        {
            if (Util.IsNull(name))
            {
                return types["Line"];
            }
            // An unregistered name also falls back to Line rather than throwing: "Pie" returns
            // SeriesChartType.Pie, while "pie" or "Pie3D" returns Line.
            if (!types.ContainsKey(name))
            {
                return types["Line"];
            }
            return types[name];
        }

        /// <summary>
        /// 初始化类型
        /// </summary>
        private static void InitTypes()
        {
            // Each key is the enum member's own name, so a caller can pass the ToString of any
            // type listed here. Line must stay in the table because GetTypeByName uses it as the
            // fallback, and Add throws on a repeated key.
            types.Add("Area", SeriesChartType.Area);
            types.Add("Bar", SeriesChartType.Bar);
            types.Add("BoxPlot", SeriesChartType.BoxPlot);
            types.Add("Bubble", SeriesChartType.Bubble);
            types.Add("Candlestick", SeriesChartType.Candlestick);
            types.Add("Column", SeriesChartType.Column);
            types.Add("Doughnut", SeriesChartType.Doughnut);
            types.Add("ErrorBar", SeriesChartType.ErrorBar);
            types.Add("FastLine", SeriesChartType.FastLine);
            types.Add("FastPoint", SeriesChartType.FastPoint);
            types.Add("Funnel", SeriesChartType.Funnel);
            types.Add("Kagi", SeriesChartType.Kagi);
            types.Add("Line", SeriesChartType.Line);
            types.Add("Pie", SeriesChartType.Pie);
            types.Add("Point", SeriesChartType.Point);
            types.Add("PointAndFigure", SeriesChartType.PointAndFigure);
            types.Add("Polar", SeriesChartType.Polar);
            types.Add("Pyramid", SeriesChartType.Pyramid);
            types.Add("Radar", SeriesChartType.Radar);
            types.Add("Range", SeriesChartType.Range);
            types.Add("RangeBar", SeriesChartType.RangeBar);
            types.Add("RangeColumn", SeriesChartType.RangeColumn);
            types.Add("Renko", SeriesChartType.Renko);
            types.Add("Spline", SeriesChartType.Spline);
            types.Add("SplineArea", SeriesChartType.SplineArea);
            types.Add("SplineRange", SeriesChartType.SplineRange);
            types.Add("StackedArea", SeriesChartType.StackedArea);
            types.Add("StackedArea100", SeriesChartType.StackedArea100);
            types.Add("StackedBar", SeriesChartType.StackedBar);
            types.Add("StackedBar100", SeriesChartType.StackedBar100);
            types.Add("StackedColumn", SeriesChartType.StackedColumn);
            types.Add("StackedColumn100", SeriesChartType.StackedColumn100);
            types.Add("StepLine", SeriesChartType.StepLine);
            types.Add("Stock", SeriesChartType.Stock);
            types.Add("ThreeLineBreak", SeriesChartType.ThreeLineBreak);
        }
    }
}
