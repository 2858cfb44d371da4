/*
 * Covers the adorned element with a translucent dark panel that holds a centered 150×150
 * LoadingDialog showing the given message. The panel is the adorner's one visual child, reported
 * to WPF through VisualChildrenCount and GetVisualChild and stretched over the whole adorned area
 * in ArrangeOverride. GetDialog hands out the inner dialog so callers can reach its worker and
 * message methods.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace CalraNor.Views.Dialog
{
    class ProgressAdorner : Adorner
    {
        // 视图
        private VisualCollection _visualCollection;
        private LoadingDialog dialog;
        private DockPanel _canvas;

        public ProgressAdorner(UIElement adornedElement, string message)
           : base(adornedElement)
        {
            // 初始化视图，添加到视图集合
            _visualCollection = new VisualCollection(this);

            dialog = new LoadingDialog();
            dialog.Width = 150;
            dialog.Height = 150;
            dialog.VerticalAlignment = VerticalAlignment.Center;
            dialog.HorizontalAlignment = HorizontalAlignment.Center;

            dialog.SetMessage(message);

            _canvas = new DockPanel();
            // The ARGB alpha is 0xAA, which is 170 of 255 and about two-thirds opaque, so the
            // element beneath is dimmed but still visible.
            _canvas.Background = (Brush)new BrushConverter().ConvertFromString("#AA000000");
            _canvas.Children.Add(dialog);
            _visualCollection.Add(_canvas);
        }

        public LoadingDialog GetDialog()
        {
            return dialog;
        }

        // 视图数量
        protected override int VisualChildrenCount
        {
            get
            {
                return _visualCollection.Count;
            }
        }

        // 获得视图
        protected override Visual GetVisualChild(int index)
        {
            return _visualCollection[index];
        }

        // 定位
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Arranging the panel to the full finalSize rect is what makes the overlay span the
            // adorned element.
            _canvas.Arrange(new Rect(finalSize));
            return base.ArrangeOverride(finalSize);
        }
    }
}
