/*
 * Shows one image that the user can zoom with the wheel, drag with the left button and turn in
 * 90-degree steps. Zoom and drag change the ScaleTransform sfr and the TranslateTransform tlt.
 * RotateRight swaps the whole render transform for a changed clone and points sfr and tlt at the
 * clone's children, so later zooms and drags still reach what is drawn. A drag runs from the
 * mouse-down handler through the move handler until the mouse-up handler clears movingObject.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TorviTro.Views.Panels
{
    /// <summary>
    /// PanelImage.xaml 的交互逻辑
    /// </summary>
    public partial class PanelImage : UserControl
    {

       /// <summary>  
        /// 记录拖拽图片  
        /// </summary>  
        private Image movingObject;//移动对象  
        /// <summary>
        /// Taken in the image's own coordinates and not updated while dragging. Those coordinates
        /// move with tlt, so after each shift the grab point lines up with StartPosition again, and
        /// each move adds only the newest offset.
        /// </summary>
        private Point StartPosition;//起始坐标  
        private Point EndPosition;//结束坐标  
        public PanelImage()
        {
            InitializeComponent();
        }
        
        #region 鼠标滚轮实现图片缩略 

        /// <summary>
        /// Each notch changes the size of the scale by 0.05 on both axes and keeps the sign of
        /// ScaleX, so a mirrored image stays mirrored. Growing continues while the size is at most
        /// 5, so it can reach about 5.05. Shrinking stops once ScaleX is inside (-0.2, 0.2): 0.2
        /// becomes 0.15, and further notches do nothing. A ScaleX of exactly 0 matches no branch.
        /// </summary>
        private void ImgShow_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            //鼠标滚轮
            Image image = sender as Image;
            Point p = e.GetPosition(image);
            if (e.Delta > 0)//向上滚动鼠标滚轮
            {
                //滚动鼠标滚轮时 改变image的RenderTransformOrigin属性值
                image.RenderTransformOrigin = new Point(.5, .5);
                if (sfr.ScaleX > 0 && sfr.ScaleX <= 5)
                {
                    sfr.ScaleX += 0.05;
                    sfr.ScaleY += 0.05;
                }
                //实现假 3d翻转 
                else if (sfr.ScaleX < 0 && sfr.ScaleX >= -5)
                {
                    // Mirrored case: ScaleX -1.0 and ScaleY 1.0 become -1.05 and 1.05.
                    sfr.ScaleX -= 0.05;
                    sfr.ScaleY += 0.05;
                }

            }
            else//向下滚动鼠标滚轮
            {
                //滚动鼠标滚轮时 改变image的RenderTransformOrigin属性值
                image.RenderTransformOrigin = new Point(.5, .5);
                if (sfr.ScaleX >= .2)
                {
                    sfr.ScaleX -= 0.05;
                    sfr.ScaleY -= 0.05;
                }
                else if (sfr.ScaleX <= -.2)
                {
                    sfr.ScaleX += 0.05;
                    sfr.ScaleY -= 0.05;
                }

            }
        }
        #endregion
        #region 左键拖拽图片
        private void ImgShow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Image image = sender as Image;
            movingObject = image;
            StartPosition = e.GetPosition(image);
        }

        /// <summary>
        /// Moves only while the left button is held and the sender is the image that got mouse
        /// down. Example: start (100,50), now (103,52) adds 3 to tlt.X and 2 to tlt.Y.
        /// </summary>
        private void ImgShow_MouseMove(object sender, MouseEventArgs e)
        {
            Image image = sender as Image;
            //左键按下且确实是本身移动时
            if (e.LeftButton == MouseButtonState.Pressed && sender == movingObject)
            {
                EndPosition = e.GetPosition(image);
                double x = EndPosition.X - StartPosition.X;//X轴偏移量  

                double y = EndPosition.Y - StartPosition.Y;//Y轴偏移量  

                //形变赋值  
                tlt.X += x;
                tlt.Y += y;

            }
        }
        #endregion
        #region 图片旋转
        /// <summary>
        /// Expects img.RenderTransform to be a TransformGroup with a RotateTransform at index 2.
        /// CloneCurrentValue yields a modifiable copy. The copy's angle rises by 90 around the
        /// image centre, and the copy becomes the render transform. The angle is not wrapped: 0,
        /// 90, 180, 270, 360.
        /// </summary>
        public void RotateRight(Image img)
        {
            //通过TransformGroup对象   +   CloneCurrentValue()方法  实现对第三个元素（旋转元素）的单独使用，其他的同理。  
            TransformGroup newTransformGroup = img.RenderTransform as TransformGroup;

            TransformGroup cloneTransformGroup = newTransformGroup.CloneCurrentValue();

            //对克隆2D转换组中的 旋转RotateTransform 的元素进行检索访问  
            if (cloneTransformGroup != null)
            {
                RotateTransform cloneRotateTransform = cloneTransformGroup.Children[2] as RotateTransform;
                img.RenderTransformOrigin = new Point(.5, .5);
                cloneRotateTransform.Angle += 90;
            }

            //我们改变originTransformGroup TransformGroup变换矩阵，就是改变Image的变换矩阵，从而改变图片显示方式  
            img.RenderTransform = cloneTransformGroup;
            // sfr and tlt still reference the replaced group, which no longer renders. Without
            // rebinding them to the clone's children at the same indices, later zooms and drags
            // would change nothing on screen.
            if (cloneTransformGroup != null && newTransformGroup.Children.Contains(sfr) && newTransformGroup.Children.Contains(tlt))
            {
                sfr = (ScaleTransform)cloneTransformGroup.Children[newTransformGroup.Children.IndexOf(sfr)];
                tlt = (TranslateTransform)cloneTransformGroup.Children[newTransformGroup.Children.IndexOf(tlt)];
            }
        }

        #endregion

        #region 显示图片
        /// <summary>  
        /// 读取图片到目标imageSource  
        /// </summary>  
        /// <param name="path">图片路径</param>
        /// <returns></returns>  
        public static BitmapImage ReadImageToBitmapImage(string path)
        {
            // Closing the reader right after reading releases the file; the bitmap decodes from
            // the in-memory copy.
            BinaryReader br = new BinaryReader(File.Open(path, FileMode.Open));
            FileInfo fileInfo = new FileInfo(path);
            byte[] bytes = br.ReadBytes((int)fileInfo.Length);
            br.Close();
            BitmapImage bit3 = new BitmapImage();
            bit3.BeginInit();
            bit3.StreamSource = new MemoryStream(bytes);
            bit3.EndInit();
            return bit3;
        }
        #endregion

        private void ImgShow_MouseUp(object sender, MouseButtonEventArgs e)
        {
            movingObject = null;//鼠标左键抬起时，将移动目标赋空值  
        }

        /// <summary>
        /// An empty source is what PanelPicture.ReadImageByLocal tests to pick the first file to
        /// show.
        /// </summary>
        public void Clear()
        {
            this.ImgShow.Source = null;
        }

        public ImageSource GetImageSource()
        {
            return this.ImgShow.Source;
        }

        public void SetImageSource(string name,string path)
        {
            this.ImgShow.Source = ReadImageToBitmapImage(path);
            this.ImgShow.ToolTip = name;
        }
    }
}
