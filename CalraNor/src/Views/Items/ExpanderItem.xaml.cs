/*
 * Builds a collapsible menu group whose rows each pair an icon with a bold label, and supplies a
 * drag ghost adorner. CreateItem appends a row to ItemList, records it in items under the given
 * name and wires hover highlighting; GetExpanderItem later finds that row again by name.
 * MoveListItemTool paints a rounded copy of another element through a VisualBrush and shifts it
 * with a translate, so that the point given through LeftOffset and TopOffset becomes the ghost's
 * center.
 */
using CalraNor.Common.Log;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using CalraNor.Views.Common;
using CalraNor.Common;

namespace CalraNor.Views.Items
{
    /// <summary>
    /// ExpanderItem.xaml 的交互逻辑
    /// </summary>
    public partial class ExpanderItem : UserControl
    {
        /// <summary>
        /// Rows keyed by the name passed to CreateItem; GetExpanderItem only finds rows whose name
        /// begins with "Menu".
        /// </summary>
        Dictionary<string, DockPanel> items;
        /// <summary>
        /// Reused to turn the hover color string into a brush on each mouse enter.
        /// </summary>
        private BrushConverter convert = new BrushConverter();

        /// <summary>
        /// Write-only; it forwards to the header expander, so reading the current state has to go
        /// through ExItemHeader.
        /// </summary>
        public bool IsExpanded
        {
            set
            {
                ExItemHeader.IsExpanded = value;
            }
        }
        public ExpanderItem(bool isOpen)
        {
            InitializeComponent();
            items = new Dictionary<string, DockPanel>();
            ExItemHeader.IsExpanded = isOpen;
        }

        /// <summary>
        /// Strips a leading "Menu" and then adds it back, so "MenuHelp" and "Help" both look up
        /// "MenuHelp"; returns null when no row was stored under that name.
        /// </summary>
        public DockPanel GetExpanderItem(string key)
        {
            if (key.StartsWith("Menu"))
            {
                key = key.Substring("Menu".Length);///去掉菜单里表示菜单的前缀
            }
            if (!items.ContainsKey("Menu" + key))
            {
                return null;
            }
            return items["Menu" + key];
        }

        public TextBlock CreateItem(string name, string value)
        {
            ///功能菜单
            DockPanel panel_program = new DockPanel();
            panel_program.Margin = new Thickness(4, 2, 4, 2);

            ///菜单图片地字
            Image image = new Image();
            try//属性里如果不按格式设置 就Catch Exception，不能Load iamge
            {
                image.Source = StyleManage.Instance.GetExpanderItemIcon();
            }
            catch (Exception e)
            {
                // On failure the row is still built, with an image that has no source.
                Logger.LogError("CreateExpanderItem", "catch a exception:" + e.Message);
            }
            image.Width = 12;
            image.Margin = new Thickness(9, 0, 0, 0);

            // Name is set on a WPF element, so it must be a valid XAML name; it is also the
            // dictionary key used below.
            TextBlock textBlock = new TextBlock()
            {//实现功能菜单文字
                Name = name,
                Text = value
            };

            //功能菜单样式
            textBlock.FontSize = 12;
            textBlock.FontWeight = FontWeights.Bold;
            textBlock.Width = 150;
            textBlock.Padding = new Thickness(4, 4, 4, 4);
            textBlock.Cursor = Cursors.Hand;
            //增加进功能菜单
            panel_program.Children.Add(image);
            panel_program.Children.Add(textBlock);
            panel_program.MouseEnter += new MouseEventHandler(Text_MouseEnter);
            panel_program.MouseLeave += new MouseEventHandler(Text_MouseLeave);

            // With the image docked left, the text block, as the last child, fills the remaining
            // width under DockPanel's default LastChildFill.
            DockPanel.SetDock(image, Dock.Left);

            //用栈组装一个新的功能菜单
            ItemList.Children.Add(panel_program);
            // A repeated name makes Add throw ArgumentException, so names must be unique within
            // one control.
            items.Add(name, panel_program);
            // Returns the label, not the row; the row is reachable through GetExpanderItem.
            return textBlock;
        }
        //功能菜单进入时候的动作
        private void Text_MouseEnter(object sender, MouseEventArgs e)
        {
            DockPanel panelProgram = sender as DockPanel;
            if (panelProgram == null)
                return;
            // Highlights the whole row, not just the label, because the handlers are attached to
            // the DockPanel.
            panelProgram.Background = convert.ConvertFromString("#EAF2FF") as Brush;
        }
        //功能菜单离开时候的动作
        private void Text_MouseLeave(object sender, MouseEventArgs e)
        {
            DockPanel panelProgram = sender as DockPanel;
            if (panelProgram == null)
                return;
            // Restores plain white rather than whatever background the row had before.
            panelProgram.Background = Brushes.White;
        }

    }


    /// <summary>
    /// 左侧菜单
    /// </summary>
    class MoveListItemTool : Adorner
    {
        protected UIElement _child;
        protected UIElement _owner;
        /// <summary>
        /// Half the adorned element's desired width and height, taken at construction; they make
        /// the offsets refer to the ghost's center.
        /// </summary>
        protected double XCenter;
        protected double YCenter;
        private double _leftOffset;
        private double _topOffset;

        /// <summary>
        /// Setting stores value minus XCenter, and the getter returns that stored value: with a 200
        /// by 40 element, XCenter is 100, so setting 150 stores 50 and reads back 50, placing the
        /// ghost's center 150 from the left.
        /// </summary>
        public double LeftOffset
        {
            get { return _leftOffset; }
            set
            {
                _leftOffset = value - this.XCenter;
                UpdatePosition();
            }
        }

        public double TopOffset
        {
            get { return _topOffset; }
            set
            {
                _topOffset = value - this.YCenter;
                UpdatePosition();
            }
        }

        public double Scale = 1.0;
        /// <summary>
        /// Initializes a new instance of the MoveListItemTool class.
        /// </summary>
        public MoveListItemTool(UIElement owner)
         : base(owner)
        {
        }

        /// <summary>
        /// Sizes the rectangle from adornElement.DesiredSize, so that element must already have
        /// been measured or the ghost has zero size.
        /// </summary>
        public MoveListItemTool(System.Windows.UIElement owner, System.Windows.UIElement adornElement, double opacity) : base(owner)
        {

            this._owner = owner;
            VisualBrush brush = new VisualBrush(adornElement);
            brush.Opacity = opacity;

            Rectangle element = new Rectangle();
            element.RadiusX = 3;
            element.RadiusY = 3;
            element.Width = adornElement.DesiredSize.Width;
            element.Height = adornElement.DesiredSize.Height;
            this.XCenter = adornElement.DesiredSize.Width / 2;
            this.YCenter = adornElement.DesiredSize.Height / 2;
            element.Fill = brush;

            this._child = element;

        }
        /// <summary>
        /// Asks the enclosing adorner layer to redo this adorner's layout and transform; does
        /// nothing before the adorner has been added to a layer.
        /// </summary>
        private void UpdatePosition()
        {
            AdornerLayer aLayer = this.Parent as AdornerLayer;
            if (aLayer != null)
            {
                aLayer.Update(this.AdornedElement);
            }
        }
        #region Layout override

        /// <summary>
        /// One child, or none when _child is null, as with the single-argument constructor.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return this._child == null ? 0 : 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            // Ignores index; WPF only asks for indexes below VisualChildrenCount.
            return this._child;
        }

        protected override Size MeasureOverride(Size finalSize)
        {
            if (this._child == null)
            {
                return new Size(0, 0);
            }
            this._child.Measure(finalSize);
            return this._child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (this._child != null)
            {
                // Places the child at the adorner's origin at its measured size; all movement
                // comes from GetDesiredTransform.
                this._child.Arrange(new Rect(this._child.DesiredSize));
            }
            return finalSize;
        }
        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            GeneralTransformGroup result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            // Added after the base transform, shifting the ghost by the stored offsets.
            result.Children.Add(new TranslateTransform(this._leftOffset, this._topOffset));
            return result;
        }
        #endregion

    }
}
