/*
 * Draws a WPF canvas showing a loop of cars, two rings of slots around it, supply stations and
 * stop buttons, and then recolours those elements as status updates arrive. Init reads the numeric
 * settings through CarConfigHeper and a slot-mapping file, and seeds carStatus with 1 for every
 * car. Refresh (or UpdateResolution) clears the canvas and redraws everything at its current size,
 * then asks MessageMenager for fresh slot and car data. Every drawn element is registered under a
 * name made of a prefix and a label, such as "numberC", "numberS", "numberP" or "polygonY", and
 * the status handlers find elements only through those names. UpdateOtherThreadUI is the entry
 * point for every UI change: it moves calls onto the control's dispatcher and then chooses a
 * handler by a string key. ht_status remembers which alarms DaoMonitor has already received, so
 * each alarm is logged once until a recovery status clears it.
 */
using CalraNor.Common.Log;
using CalraNor.Views.Items;
using CalraNor.Views.Tables.Dao;
using NorraNor.Common;
using NorraNor.Views.Common.MenageUtils;
using NorraNor.Views.Panels.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace NorraNor.Views.Common
{
    /// <summary>
    /// One instance serves one PanelCarStatus. Layout results (globalWidth, proportion and the
    /// computed stop-button X values) and the running label indexes (supplyPosition,
    /// stopBottonPosition) are fields shared by the drawing methods. For that reason
    /// AutoResolution's order must be kept: DrewCar first, then both DrewSlot calls, then
    /// DrewMessage, because slots and legend read the car size that DrewCar chose.
    /// </summary>
    public class CarStatusManage
    {
        /// <summary>
        /// 供件台数字数组
        /// </summary>
        string[] supplyNumbers;
        /// <summary>
        /// 急停位数字数组
        /// </summary>
        string[] stopButtonNumbers;

        /// <summary>
        /// 配置文件，存储号码对应关系的可插拔文件，允许自定义号码与实际位置对应
        /// eg:1:8，8个托盘中，位置1对应格口8号格口，位置2对应格口7号格口.....位置8对应格口1号格口。
        /// </summary>
        public Dictionary<int, int> carStatus = null;
        /// <summary>
        /// Filled by ReadConfig from lines such as "1:8", which gives map[1] = 8. DrewSlot walks
        /// drawing positions from 1 upward through both slot rings and takes each slot's label and
        /// name from map[position]. Every position it reaches therefore needs a key, or the
        /// dictionary indexer throws KeyNotFoundException.
        /// </summary>
        public Dictionary<int, int> slotNumberMap = null;
        /// <summary>
        /// Alarm latch shared by the status handlers. Keys join a category and an id, such as
        /// "供件台3", "急停位1", "托盘12" or "分拣机待机", and the values are always empty strings. A present
        /// key means DaoMonitor already has that alarm, so repeated identical statuses log it only
        /// once until a recovery status removes the key.
        /// </summary>
        private Hashtable ht_status = new Hashtable();
        /// <summary>
        /// Set by Init. Its Dispatcher decides whether UpdateOtherThreadUI must marshal the call,
        /// and its ColorGroup and MachineGroup panels receive the legend and motor lines drawn by
        /// DrewMessage.
        /// </summary>
        private PanelCarStatus carControl;
        private Canvas canvas;

        /// <summary>
        /// Points back at UpdateOtherThreadUI. It is assigned in Init and passed to
        /// Dispatcher.Invoke, so an off-thread call re-enters that same method on the UI thread.
        /// </summary>
        private UpdateTask updateTask;
        /// <summary>
        /// Taken from the canvas's ActualWidth at the start of each redraw, and DrewCar fits the
        /// loop into it. Before the first layout pass ActualWidth is 0, so the fitted size comes
        /// out negative and the default 30-unit car size is kept.
        /// </summary>
        private double canvasWidth = 0;
        private double canvasHeight = 0;
        /// <summary>
        /// Car square size chosen by DrewCar on each redraw: the fitted size when it lies strictly
        /// between 0 and 30, otherwise the width passed in (30). DrewSlot and DrewMessage read it
        /// afterwards. A value inside (0, 30) tells DrewSlot that the layout was shrunk.
        /// </summary>
        private double globalWidth = 0;
        /// <summary>
        /// globalWidth divided by 30, set only when DrewCar shrinks the cars. Under the same shrink
        /// test, DrewSlot multiplies its start point, spacing, distances, adjustments and supply
        /// sizes by this value, so slots scale together with cars. Without a shrink it keeps its
        /// last value but is not read.
        /// </summary>
        private double proportion = 0;

        /// <summary>
        /// Path of the slot-mapping file, read from the "slotNumberConfigFileName" setting and
        /// opened by ReadConfig; StreamReader resolves a relative path against the process's
        /// current directory.
        /// </summary>
        private string slotNumberConfigFileName = "";

        /// <summary>
        /// Selects DrewSlot's layout variants. With 1, the first slotOutYNoneNumber (outer ring) or
        /// slotInYNoneNumber (inner ring) steps of the upper-left and lower-right arcs are left
        /// empty. With 0, the same happens on the lower-left and upper-right arcs. The value also
        /// picks the X formula of the straight rows and where the supplies go.
        /// </summary>
        private int slotStyle = 0;
        /// <summary>
        /// With 1, DrewCar draws carYMidNumberConfig upright cars on each side between the arcs.
        /// With 0, DrewCar overwrites carYMidNumberConfig with 0, which also removes the downward
        /// shift that count adds to the lower half of the loop.
        /// </summary>
        private int carStyle = 0;
        /// <summary>
        /// 0 numbers the cars upward with updateNumber, starting one past carBeginNumber; any other
        /// value numbers them downward with updateNumber2. In both cases the numbers wrap within
        /// 1..carNumberConfig.
        /// </summary>
        private int carDirection = 0;
        private int carBeginNumber = 1;
        /// <summary>
        /// 小车数量
        /// </summary>
        private int carNumberConfig = 106;
        /// <summary>
        /// 小车横向数量
        /// </summary>
        private int carXNumberConfig = 35;
        /// <summary>
        /// 小车纵向数量
        /// </summary>
        private int carYNumberConfig = 18;
        /// <summary>
        /// Number of upright cars per side when carStyle is 1. Each one pushes the lower half of
        /// the loop down by one car pitch (width + space).
        /// </summary>
        private int carYMidNumberConfig = 0;
        /// <summary>
        /// 格口数量
        /// </summary>
        private int slotNumberConfig = 104;
        /// <summary>
        /// 出口格口纵向数量
        /// </summary>
        private int slotOutYNumberConfig = 14;
        /// <summary>
        /// 出口格口横向数量
        /// </summary>
        private int slotOutXNumberConfig = 18;
        /// <summary>
        /// 入口格口纵向数量
        /// </summary>
        private int slotInYNumberConfig = 6;
        /// <summary>
        /// 入口格口横向数量
        /// </summary>
        private int slotInXNumberConfig = 18;
        /// <summary>
        /// Number of upright slots per side in both rings. Each one pushes the lower half of a ring
        /// down by one slot pitch, and these slots take positions from the same running sequence as
        /// the arcs and rows.
        /// </summary>
        private int slotYMidNumberConfig = 0;
        /// <summary>
        /// 格口与车的固定距离值
        /// </summary>
        private int slotOutDistanceYConfig = 160;
        /// <summary>
        /// 格口与车的固定距离值
        /// </summary>
        private int slotInDistanceYConfig = 80;
        /// <summary>
        /// Horizontal shifts added to every slot of a ring's top and bottom rows, for the outer and
        /// the inner ring respectively; they are scaled by proportion when the cars shrink.
        /// </summary>
        private int slotOutDistanceXConfig = 0;
        private int slotInDistanceXConfig = 0;
        /// <summary>
        /// slotAdjustX shifts the right-hand arcs and column, the top row in slotStyle 1 and the
        /// computed stop-button X values. slotAdjustY shifts the upper-left arc and left column,
        /// the lower-left arc in slotStyle 1, the bottom row, and the buttons and supplies placed
        /// relative to that row.
        /// </summary>
        private int slotAdjustXConfig = 0;
        private int slotAdjustYConfig = 0;
        /// <summary>
        /// 格口的间距
        /// </summary>
        private int slotSpaceConfig = 15;
        /// <summary>
        /// 控件内字体大小
        /// </summary>
        private int fontSize = 14;
        /// <summary>
        /// 不显示格口
        /// </summary>
        private string[] hideSlots = null;

        /// <summary>
        /// 出口格口横向起始数量
        /// </summary>
        private int slotOutYNoneNumber = 3;
        /// <summary>
        /// 入口格口横向起始数量
        /// </summary>
        private int slotInYNoneNumber = 1;

        /// <summary>
        /// 配置文件——是否存在
        /// </summary>
        private int supplyable = 0;
        /// <summary>
        /// Supply-station geometry in canvas units: long edge length, lean angle in degrees,
        /// stations per group, gap between stations and base width. DrewSlot scales the length,
        /// width and gap by proportion when the cars shrink; the angle stays as read. Each redraw
        /// draws two groups of supplyCount stations around the inner ring.
        /// </summary>
        private int supplyLongHypotenuse = 95;
        private int supplyAngle = 35;
        private int supplyCount = 5;
        private int supplySpace = 20;
        private int supplyWidth = 50;
        /// <summary>
        /// Index of the next label in supplyNumbers, read and advanced once per station. Refresh
        /// resets it after each redraw, so the list needs at least 2 × supplyCount entries when
        /// supplies are drawn.
        /// </summary>
        private int supplyPosition = 0;

        /// <summary>
        /// 0 turns off stop-button drawing, and DrewStopButton then returns without using any
        /// labels.
        /// </summary>
        private int stopable = 0;
        /// <summary>
        /// Start X values of the stop-button groups. A value of 0 means DrewSlot works out the
        /// position from the layout on the first redraw and stores it here. Later redraws reuse
        /// that stored result even if the canvas size has changed.
        /// </summary>
        private double stopTopOutStartX = 0;
        private double stopTopInStartX = 0;
        private double stopBottomInStartX = 0;
        private double stopBottomOutStartX = 0;
        /// <summary>
        /// Horizontal step between the buttons of one group; DrewSlot also adds it to a group's
        /// start X to place the next group.
        /// </summary>
        private double stopInDistance = 0;
        private double stopOutDistance = 0;
        /// <summary>
        /// Side length of each square stop button. It is also the vertical offset that places
        /// buttons above the outer top row and above the inner bottom row.
        /// </summary>
        private double stopButtonWidth = 40;
        /// <summary>
        /// Index of the next label in stopButtonNumbers, advanced once per button and reset by
        /// Refresh. A full redraw draws 11 buttons, 5 for the outer ring and 6 for the inner ring,
        /// so the list needs at least 11 entries when stopable is not 0.
        /// </summary>
        private int stopBottonPosition = 0;
        /// <summary>
        /// Does nothing. Init must be called with the control before any other member, because
        /// canvas, carControl, updateTask and all settings are set only there.
        /// </summary>
        public CarStatusManage()
        {
        }

        /// <summary>
        /// 表格刷新
        /// </summary>
        public void Refresh()
        {
            // Drawing comes first so that the named elements exist before any slot or car state
            // arrives for them.
            UpdateResolution();
            // Reset after the redraw above, ready for the next one; the first redraw relies on the
            // fields starting at 0. Calling UpdateResolution twice without a Refresh in between
            // starts the second pass past the labels the first pass used.
            supplyPosition = 0;
            stopBottonPosition = 0;

            // Builds and sends a slot request with the argument 1, using the same builder as
            // SendMessage's "syncSlot" key.
            byte[] slotBytes = MessageMenager.Instance.CreateSlotReplayMessage(1);
            MessageMenager.Instance.SendMessage(slotBytes);

            // Builds and sends a car request with the argument 1, using the same builder as the
            // "syncCar" key.
            byte[] carBytes = MessageMenager.Instance.CreateCarReplayMessage(1);
            MessageMenager.Instance.SendMessage(carBytes);
        }

        /// <summary>
        /// Redraws the whole panel at the canvas's current size. Because it goes through
        /// UpdateOtherThreadUI it can be called from any thread; the "autoResolution" case ignores
        /// the -1 Id and value.
        /// </summary>
        public void UpdateResolution()
        {
            UpdateOtherThreadUI(this.canvas, -1, -1, "autoResolution");
        }

        /// <summary>
        /// Sets the text of one motor line. DrewMessage registers those lines as "TxtBlockMachine1"
        /// to "TxtBlockMachine5", so name must be the full registered name. An unknown name is
        /// ignored.
        /// </summary>
        private void MachineStatus(StackPanel group, string name, string value)
        {
            TextBlock text = group.FindName(name) as TextBlock;
            if (text == null)
                return;
            text.Text = value;
        }

        /// <summary>
        /// Has the same signature as UpdateOtherThreadUI, so that method can be wrapped in this
        /// delegate and passed to Dispatcher.Invoke.
        /// </summary>
        private delegate void UpdateTask(UIElement element, object Id, object value, string key);
        /// <summary>
        /// Off the UI thread this method calls itself through the dispatcher, synchronously, so the
        /// caller waits until the change is done. On the UI thread it picks a handler by key and
        /// casts Id and value for it. A wrong element or value type throws InvalidCastException,
        /// and an unknown key does nothing.
        /// </summary>
        public void UpdateOtherThreadUI(UIElement element, object Id, object value, string key)
        {
            // carControl comes from Init. If Init has not stored a control yet, this line throws
            // NullReferenceException.
            if (!carControl.CheckAccess())
            {
                carControl.Dispatcher.Invoke(updateTask, element, Id, value, key);
            }
            else
            {
                switch (key)
                {
                    // Id is the car number to show on the first drawn car and value is the system
                    // state code; see CurrentPosition.
                    case "currentPosition":
                        CurrentPosition((Canvas)element, (int)Id, (int)value);
                        break;
                    // Id is the car number used in the block's name and value is its status code
                    // for CarStatusColor.
                    case "carStatus":
                        CarStatus((Canvas)element, (int)Id, (int)value);
                        break;
                    case "autoResolution":
                        AutoResolution((Canvas)element);
                        break;
                    // For slots, supplies and stop buttons, Id is the label used in the element's
                    // name, not a drawing position: a slot's mapped number, or an entry of
                    // supplyNumbers or stopButtonNumbers.
                    case "slotStatus":
                        SlotStatus((Canvas)element, (int)Id, (int)value);
                        break;
                    case "supplyStatus":
                        SupplyStatus((Canvas)element, (int)Id, (int)value);
                        break;
                    case "stopStatus":
                        StopStatus((Canvas)element, (int)Id, (int)value);
                        break;
                    // Here element is a StackPanel and Id is the registered name of the text
                    // block.
                    case "MachineStatus":
                        MachineStatus((StackPanel)element, Id.ToString(), value.ToString());
                        break;
                    // element is the target TextBlock itself, so no lookup by name takes place.
                    case "CurrentSpeed":
                        ((TextBlock)element).Text = value.ToString();
                        break;
                    // Id is not read; value carries the DataTable.
                    case "slotStatusByDb":
                        SlotStatusByDb((Canvas)element, (DataTable)value);
                        break;
                }
            }
        }

        /// <summary>
        /// 小车页面初始化
        /// </summary>
        public void Init(PanelCarStatus carControl)
        {
            // A null control returns at once, leaving every field as it was, without drawing or
            // reading settings.
            if (carControl == null)
            {
                return;
            }
            // Stored before any check can fail, so the dispatcher is available even when loading
            // the settings aborts below.
            this.carControl = carControl;
            this.canvas = carControl.canvas;
            updateTask = UpdateOtherThreadUI;
            //初始化配置项参数
            bool result = InitConfigParams();
            // A FormatException while reading the settings has already been reported. Stopping
            // here leaves the slot map and carStatus null.
            if (!result)
            {
                return;
            }

            // Must follow InitConfigParams, which supplies the file name.
            result = ReadConfig(slotNumberConfigFileName);
            if (!result)
            {
                return;
            }

            // Every car from 1 to carNumberConfig starts at status 1, which CarStatusColor shows
            // as gray and the legend calls an empty tray. CurrentPosition indexes this dictionary
            // by car number, so it must cover 1..carNumberConfig.
            carStatus = new Dictionary<int, int>();
            for (int i = 0; i < carNumberConfig; i++)
            {
                carStatus.Add(i + 1, 1);
            }
        }

        /// <summary>
        /// 渲染小车和格口
        /// </summary>
        /// <param name="can"></param>
        private void AutoResolution(Canvas can)
        {
            // Clears the canvas and both legend panels so that a redraw does not stack copies.
            // Names registered earlier stay in the name scope after Children.Clear, which is why
            // each drawing helper unregisters a name it finds before registering the new element
            // under it.
            can.Children.Clear();
            carControl.ColorGroup.Children.Clear();
            carControl.MachineGroup.Children.Clear();
            // Read here, after layout, so DrewCar fits the loop to the canvas's present size.
            canvasWidth = can.ActualWidth;
            canvasHeight = can.ActualHeight;
            //绘制小车
            DrewCar(70, 90, 30, 30, carNumberConfig, 0, carXNumberConfig, carYNumberConfig, 0, "C", Brushes.Gray, carBeginNumber, 3);
            //绘制出口格口
            int width = DrewSlot(70, 25, 35, 35, slotNumberConfig, slotOutDistanceYConfig, slotOutDistanceXConfig, slotAdjustXConfig, slotAdjustYConfig, slotOutXNumberConfig, slotOutYNumberConfig, carXNumberConfig, 0, "S", Brushes.Green, 1, slotSpaceConfig);
            //绘制入口格口
            DrewSlot(160, 160, 35, 35, slotNumberConfig, slotInDistanceYConfig, slotInDistanceXConfig, slotAdjustXConfig, slotAdjustYConfig, slotInXNumberConfig, slotInYNumberConfig, carXNumberConfig, 5, "I", Brushes.Green, width, slotSpaceConfig);
            //绘制右侧小车信息
            DrewMessage(globalWidth + 10, globalWidth + 10);
        }

        /// <summary>
        /// Builds a request for the key "system", "speed", "syncSlot" or "syncCar", with value as
        /// its argument, and sends it. Any other key shows a prompt and nothing is sent.
        /// </summary>
        public void SendMessage(int value, string key)
        {
            byte[] bytes = null;
            switch (key)
            {
                case "system":
                    bytes = MessageMenager.Instance.CreateSystemControlReplayMessage(value);
                    break;
                case "speed":
                    bytes = MessageMenager.Instance.CreateSpeedReplayMessage(value);
                    break;
                case "syncSlot":
                    bytes = MessageMenager.Instance.CreateSlotReplayMessage(value);
                    break;
                case "syncCar":
                    bytes = MessageMenager.Instance.CreateCarReplayMessage(value);
                    break;
                default:
                    DialogTools.ShowPromptDialog("用于发送消息的key校验错误");
                    return;
            }
            MessageMenager.Instance.SendMessage(bytes);
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        private bool ReadConfig(string fileName)
        {
            // Returns true when every non-empty line of the UTF-8 file has the form "a:b" with two
            // integers, storing map[a] = b. A failure to open the file, a line without a colon and
            // a parse error each show a prompt and return false. A repeated a makes Dictionary.Add
            // throw ArgumentException, which is reported as a content error.
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(fileName, System.Text.Encoding.UTF8);
            }
            catch (Exception e)
            {
                DialogTools.ShowPromptDialog("读取配置文件错误！请检查文件是否存在或是文件名是否和CarStatus.config中一致");
                Logger.LogError("ReadConfig", "读取配置文件错误:" + e.Message);
                return false;
            }

            // A new map replaces the old one before reading, so a failed read leaves a partly
            // filled map holding the lines read so far.
            slotNumberMap = new Dictionary<int, int>();
            string line = "";
            try
            {
                while ((line = sr.ReadLine()) != null)
                {

                    // Only a truly empty line is skipped. A line of spaces goes on to the colon
                    // check and fails it.
                    if (line.Equals(""))
                    {

                    }
                    else
                    {
                        if (line.Contains(":"))
                        {
                            // Only the first two parts are used: "1:8" maps 1 to 8, and "1:8:3"
                            // also maps 1 to 8. int.Parse accepts spaces around the digits, so " 2
                            // : 7" maps 2 to 7.
                            string[] values = line.Split(':');
                            slotNumberMap.Add(int.Parse(values[0]), int.Parse(values[1]));
                        }
                        else
                        {
                            DialogTools.ShowPromptDialog("读取配置文件格式错误！请检查是否是按照‘a:b’格式排列，一项一行");
                            return false;
                        }

                    }
                }
            }
            catch (Exception e)
            {
                DialogTools.ShowPromptDialog("读取配置文件内容错误！请检查配置文件内容是否为纯数字");
                Logger.LogError("ReadConfig", "读取配置文件错误:" + e.Message);
                return false;
            }
            return true;
        }


        /// <summary>
        /// 初始化配置项参数
        /// </summary>
        private bool InitConfigParams()
        {
            try
            {
                slotNumberConfigFileName = CarConfigHeper.GetConfigString("slotNumberConfigFileName");
                carStyle = CarConfigHeper.GetConfigInt("carStyle");
                carDirection = CarConfigHeper.GetConfigInt("carDirection");
                carNumberConfig = CarConfigHeper.GetConfigInt("carNumber");
                carXNumberConfig = CarConfigHeper.GetConfigInt("carXNumber");
                carYNumberConfig = CarConfigHeper.GetConfigInt("carYNumber");
                carYMidNumberConfig = CarConfigHeper.GetConfigInt("carYMidNumber");
                carBeginNumber = CarConfigHeper.GetConfigInt("carBeginNumber");

                slotStyle = CarConfigHeper.GetConfigInt("slotStyle");
                slotNumberConfig = CarConfigHeper.GetConfigInt("slotNumber");
                slotOutYNumberConfig = CarConfigHeper.GetConfigInt("slotOutYNumber");
                slotOutXNumberConfig = CarConfigHeper.GetConfigInt("slotOutXNumber");
                slotInYNumberConfig = CarConfigHeper.GetConfigInt("slotInYNumber");
                slotInXNumberConfig = CarConfigHeper.GetConfigInt("slotInXNumber");
                slotOutYNoneNumber = CarConfigHeper.GetConfigInt("slotOutYNoneNumber");
                slotInYNoneNumber = CarConfigHeper.GetConfigInt("slotInYNoneNumber");
                slotYMidNumberConfig = CarConfigHeper.GetConfigInt("slotYMidNumber");
                slotOutDistanceYConfig = CarConfigHeper.GetConfigInt("slotOutDistanceY");
                slotInDistanceYConfig = CarConfigHeper.GetConfigInt("slotInDistanceY");
                slotOutDistanceXConfig = CarConfigHeper.GetConfigInt("slotOutDistanceX");
                slotInDistanceXConfig = CarConfigHeper.GetConfigInt("slotInDistanceX");
                slotAdjustXConfig = CarConfigHeper.GetConfigInt("slotAdjustX");
                slotAdjustYConfig = CarConfigHeper.GetConfigInt("slotAdjustY");
                slotSpaceConfig = CarConfigHeper.GetConfigInt("slotSpace");
                var strHideSlots = CarConfigHeper.GetConfigString("slotNone");
                fontSize = CarConfigHeper.GetConfigInt("fontSize");

                // Hidden-slot entries are later compared as strings with the mapped slot number,
                // so "12" hides slot 12 but " 12" with a space does not.
                hideSlots = strHideSlots.Split(',');

                supplyable = CarConfigHeper.GetConfigInt("supplyable");
                supplyLongHypotenuse = CarConfigHeper.GetConfigInt("supplyLongHypotenuse");
                supplyAngle = CarConfigHeper.GetConfigInt("supplyAngle");
                supplyCount = CarConfigHeper.GetConfigInt("supplyCount");
                supplySpace = CarConfigHeper.GetConfigInt("supplySpace");
                supplyWidth = CarConfigHeper.GetConfigInt("supplyWidth");
                var strNumbers = CarConfigHeper.GetConfigString("supplyNumber");
                // Entries become supply labels in drawing order, with "Y" put in front of each in
                // the element's name.
                supplyNumbers = strNumbers.Split(',');

                stopable = CarConfigHeper.GetConfigInt("stopable");
                // Read as integers and stored as doubles. A value of 0 lets DrewSlot compute the
                // position itself.
                stopTopOutStartX = CarConfigHeper.GetConfigInt("stopTopOutStartX");
                stopTopInStartX = CarConfigHeper.GetConfigInt("stopTopInStartX");
                stopBottomInStartX = CarConfigHeper.GetConfigInt("stopBottomInStartX");
                stopBottomOutStartX = CarConfigHeper.GetConfigInt("stopBottomOutStartX");
                stopInDistance = CarConfigHeper.GetConfigInt("stopInDistance");
                stopOutDistance = CarConfigHeper.GetConfigInt("stopOutDistance");
                stopButtonWidth = CarConfigHeper.GetConfigInt("stopButtonWidth");
                var strButton = CarConfigHeper.GetConfigString("stopButtonNumber");
                // Entries become stop-button labels in drawing order, with "P" put in front of
                // each in the element's name.
                stopButtonNumbers = strButton.Split(',');
                return true;
            }
            catch (FormatException e)
            {
                Logger.LogError("InitConfigParams", "Catch an exception:" + e.Message);
                DialogTools.ShowPromptDialog("配置参数读取出错！");
            }
            return false;
        }

        /// <summary>
        /// Colours the slot named "numberS" plus slotId: 0 green, 1 yellow, 2 red, anything else
        /// blue. Slot names use the mapped number from slotNumberMap, so slotId must be that mapped
        /// number. Each brush is compared by reference before assigning, so an unchanged status is
        /// not reassigned.
        /// </summary>
        private void SlotStatus(Canvas can, int slotId, int slotStatus)
        {
            try
            {
                TextBlock block = can.FindName("numberS" + slotId) as TextBlock;
                // A missing name, such as a hidden slot, leaves the call without effect.
                if (block == null)
                {
                    return;
                }
                else
                {
                    if (slotStatus == 0)
                    {
                        if (block.Background != Brushes.Green)
                            block.Background = Brushes.Green;
                    }
                    else if (slotStatus == 1)
                    {
                        if (block.Background != Brushes.Yellow)
                            block.Background = Brushes.Yellow;
                    }
                    else if (slotStatus == 2)
                    {
                        if (block.Background != Brushes.Red)
                            block.Background = Brushes.Red;
                    }
                    else
                    {
                        if (block.Background != Brushes.Blue)
                            block.Background = Brushes.Blue;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("carStatus", e.Message);
            }
        }

        /// <summary>
        /// Colours the supply station named "polygonY" plus supplyId, where supplyId is its entry
        /// in supplyNumbers. 0 shows light sky blue, the colour it was drawn with. 1 (light pink)
        /// and 2 (light green) clear the station's alarm key. 3 (red) logs an emergency stop and 4
        /// (light gray) logs another fault, each once. Other values show blue and leave the key
        /// alone.
        /// </summary>
        private void SupplyStatus(Canvas can, int supplyId, int supplyStatus)
        {
            try
            {
                Polygon block = can.FindName("polygonY" + supplyId) as Polygon;
                if (block == null)
                {
                    return;
                }
                else
                {
                    if (supplyStatus == 0)
                    {
                        if (block.Fill != Brushes.LightSkyBlue)
                            block.Fill = Brushes.LightSkyBlue;
                    }
                    else if (supplyStatus == 1)
                    {
                        if (block.Fill != Brushes.LightPink)
                            block.Fill = Brushes.LightPink;
                        // Statuses 1 and 2 count as recovery: removing the key lets the next 3 or
                        // 4 be logged again.
                        if (ht_status.ContainsKey("供件台" + supplyId.ToString()))
                        {
                            ht_status.Remove("供件台" + supplyId.ToString());
                        }
                    }
                    else if (supplyStatus == 2)
                    {
                        if (block.Fill != Brushes.LightGreen)
                            block.Fill = Brushes.LightGreen;
                        if (ht_status.ContainsKey("供件台" + supplyId.ToString()))
                        {
                            ht_status.Remove("供件台" + supplyId.ToString());
                        }
                    }
                    else if (supplyStatus == 3)
                    {
                        if (block.Fill != Brushes.Red)
                            block.Fill = Brushes.Red;
                        // Statuses 3 and 4 share one key per station. After a logged 3, a
                        // following 4 is therefore not logged until a 1 or 2 has cleared the key.
                        if (!ht_status.ContainsKey("供件台" + supplyId.ToString()))
                        {
                            DaoMonitor.Instance.AddNewMonitorInfo("供件台", supplyId.ToString(), "急停");
                            ht_status.Add("供件台" + supplyId.ToString(), "");
                        }
                    }
                    else if (supplyStatus == 4)
                    {
                        if (block.Fill != Brushes.LightGray)
                            block.Fill = Brushes.LightGray;
                        if (!ht_status.ContainsKey("供件台" + supplyId.ToString()))
                        {
                            DaoMonitor.Instance.AddNewMonitorInfo("供件台", supplyId.ToString(), "其它故障");
                            ht_status.Add("供件台" + supplyId.ToString(), "");
                        }
                    }
                    else
                    {
                        if (block.Fill != Brushes.Blue)
                            block.Fill = Brushes.Blue;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("supplyStatus", e.Message);
            }
        }

        /// <summary>
        /// Colours the stop button named "numberP" plus stopId, where stopId is its entry in
        /// stopButtonNumbers. Status 0 shows white and clears the button's alarm key. 1 shows red
        /// and logs an emergency stop once per key. Other values show blue without touching the
        /// key.
        /// </summary>
        private void StopStatus(Canvas can, int stopId, int stopStatus)
        {
            try
            {
                TextBlock block = can.FindName("numberP" + stopId) as TextBlock;
                if (block == null)
                {
                    return;
                }
                else
                {
                    if (stopStatus == 0)
                    {
                        if (block.Background != Brushes.LightSkyBlue)
                            block.Background = Brushes.White;
                        if (ht_status.ContainsKey("急停位" + stopId.ToString()))
                        {
                            ht_status.Remove("急停位" + stopId.ToString());
                        }
                    }
                    else if (stopStatus == 1)
                    {
                        if (block.Background != Brushes.LightPink)
                            block.Background = Brushes.Red;
                        if (!ht_status.ContainsKey("急停位" + stopId.ToString()))
                        {
                            DaoMonitor.Instance.AddNewMonitorInfo("急停位", stopId.ToString(), "急停");
                            ht_status.Add("急停位" + stopId.ToString(), "");
                        }
                    }
                    else
                    {
                        if (block.Background != Brushes.Blue)
                            block.Background = Brushes.Blue;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("stopStatus", e.Message);
            }
        }

        /// <summary>
        /// Applies slot states from a table whose rows need "slotId" and "isLocked" columns.
        /// isLocked 0 paints the slot green and 2 paints it red; other values leave its colour as
        /// it is. Rows that name no drawn slot are skipped.
        /// </summary>
        private void SlotStatusByDb(Canvas can, DataTable slotStatus)
        {
            if (can == null || slotStatus == null || slotStatus.Rows.Count == 0)
                return;

            foreach (DataRow row in slotStatus.Rows)
            {
                TextBlock block = (can.FindName("numberS" + row["slotId"].ToString()) as TextBlock);
                if (block == null)
                    continue;
                // Nothing here catches errors, so an isLocked cell that is not an integer throws
                // FormatException out of the method; a DBNull cell gives an empty string and fails
                // the same way.
                if (int.Parse(row["isLocked"].ToString()) == 0)
                {
                    if (block.Background != Brushes.Green)
                        block.Background = Brushes.Green;
                }
                else if (int.Parse(row["isLocked"].ToString()) == 2)
                {
                    if (block.Background != Brushes.Red)
                        block.Background = Brushes.Red;
                }
            }
            return;
        }

        /// <summary>
        /// Recolours one car through CarStatusColor. It does not write carStatus, so the next
        /// CurrentPosition call, which recolours every car from that dictionary, replaces the
        /// colour set here.
        /// </summary>
        private void CarStatus(Canvas can, int carId, int carStatus)
        {
            try
            {
                TextBlock block = can.FindName("numberC" + carId) as TextBlock;
                if (block == null)
                {
                    return;
                }
                else
                {
                    if (block.Background != CarStatusColor(carStatus))
                    {
                        block.Background = CarStatusColor(carStatus);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("carStatus", e.Message);
            }
        }

        /// <summary>
        /// 小车多色状态
        /// </summary>
        private SolidColorBrush CarStatusColor(int carStatus)
        {
            // Status codes map to shared Brushes instances: 1 gray, 2 yellow, 3 red, 4 pink, 5
            // blue violet, 6 blue, 7 light blue. Any other code falls back to gray, like 1.
            // DrewMessage builds its car legend from this method, so the legend matches the cars.
            if (carStatus == 1)
            {
                return Brushes.Gray;
            }
            else if (carStatus == 2)
            {
                //未识别
                return Brushes.Yellow;
            }
            else if (carStatus == 4)
            {
                //无信息
                return Brushes.Pink;
            }
            else if (carStatus == 5)
            {
                //锁格
                return Brushes.BlueViolet;
            }
            else if (carStatus == 6)
            {
                //正常
                return Brushes.Blue;
            }
            else if (carStatus == 7)
            {
                //上件中
                return Brushes.LightBlue;
            }
            else if (carStatus == 3)
            {
                //故障
                return Brushes.Red;
            }
            else
            {
                return Brushes.Gray;
            }
        }
        /// <summary>
        /// currentPosition当前托盘顶端位置，status=1开机；2关机；3紧停；4待机；5运行；6启动中
        /// </summary>
        private void CurrentPosition(Canvas can, int currentPosition, int status)
        {
            // The drawn cars stay in place while their labels rotate. Block numberC(i+1) gets the
            // text currentPosition, which then steps by one and wraps back to 1 after
            // carNumberConfig. With 106 cars and currentPosition 105, blocks 1, 2 and 3 show 105,
            // 106 and 1. Missing blocks are skipped and do not use up a number.
            for (int i = 0; i < carNumberConfig; i++)
            {
                TextBlock block = can.FindName("numberC" + (i + 1)) as TextBlock;
                if (block == null)
                {
                    continue;
                }
                else
                {
                    // Checked on every block, not once, so it both repairs an out-of-range start
                    // (0 becomes 1) and performs the wrap after the increment below.
                    if (currentPosition > carNumberConfig || currentPosition < 1)
                    {
                        currentPosition = 1;
                    }
                    // The colour follows the car whose number the block is about to show, read
                    // from carStatus.
                    if (block.Background != CarStatusColor(carStatus[currentPosition]))
                    {
                        block.Background = CarStatusColor(carStatus[currentPosition]);
                    }
                    // The tray-fault alarm uses the block's own number i + 1, not its label.
                    // Status 3 logs a fault once; any other status removes the key, so a later
                    // fault is logged again.
                    if (carStatus[i + 1] == 3)
                    {
                        if (!ht_status.ContainsKey("托盘" + (i + 1).ToString()))
                        {
                            DaoMonitor.Instance.AddNewMonitorInfo("托盘", (i + 1).ToString(), "故障");
                            ht_status.Add("托盘" + (i + 1).ToString(), "");
                        }
                    }
                    else
                    {
                        if (ht_status.ContainsKey("托盘" + (i + 1).ToString()))
                        {
                            ht_status.Remove("托盘" + (i + 1).ToString());
                        }
                    }
                    // Post-increment: the block shows the current value and the next block sees
                    // that value plus one.
                    block.Text = (currentPosition++) + "";
                }
            }

            // The system-state text is looked up on the canvas. If no block with that name exists,
            // the car labels above are already updated and the method stops here.
            TextBlock statusBlock = can.FindName("TxtBlockSystemStatus") as TextBlock;
            if (statusBlock == null)
            {
                return;
            }
            else
            {
                string systemStatus = "系统状态：";
                // Codes 4 and 6 record standby and power-on events, once each. Code 5 clears both
                // so they can be recorded again. Codes 1, 2 and 3 only change the text, and any
                // other code shows an error text.
                switch (status)
                {
                    case 1:
                        systemStatus += "开机";
                        break;
                    case 2:
                        systemStatus += "关机";
                        break;
                    case 3:
                        systemStatus += "紧停";
                        break;
                    case 4:
                        systemStatus += "待机";
                        recordSystemStatus("待机");
                        break;
                    case 5:
                        systemStatus += "运行";
                        clearSystemStatus();
                        break;
                    case 6:
                        systemStatus += "启动中";
                        recordSystemStatus("开机");
                        break;
                    default:
                        systemStatus += "错误参数";
                        break;
                }
                statusBlock.Text = systemStatus;
            }
        }

        /// <summary>
        /// Logs a machine event through DaoMonitor with category "分拣机" and id "1", at most once per
        /// info until clearSystemStatus removes its key.
        /// </summary>
        private void recordSystemStatus(string info)
        {
            if (!ht_status.ContainsKey("分拣机" + info))
            {
                DaoMonitor.Instance.AddNewMonitorInfo("分拣机", "1", info);
                ht_status.Add("分拣机" + info, "");
            }
        }
        /// <summary>
        /// Removes only the two keys recordSystemStatus can create; status 5 triggers this.
        /// </summary>
        private void clearSystemStatus()
        {
            if (ht_status.ContainsKey("分拣机" + "开机"))
            {
                ht_status.Remove("分拣机" + "开机");
            }
            if (ht_status.ContainsKey("分拣机" + "待机"))
            {
                ht_status.Remove("分拣机" + "待机");
            }
        }

        /// <summary>
        /// 绘制小车
        /// </summary>
        /// <param name="startPointX">起始点X</param>
        /// <param name="startPointY">起始点Y</param>
        /// <param name="width">小车宽度</param>
        /// <param name="height">小车高度</param>
        /// <param name="carCount">小车数量</param>
        /// <param name="distance">y轴方向——格口距离</param>
        /// <param name="xNumber">x轴数量</param>
        /// <param name="yNumber">y轴数量</param>
        /// <param name="angleTrim">增加角度补偿（画画布时横向显示边界，已知角度，通过正观、反观叠加位移距离补偿）</param>
        /// <param name="key">键值对应标号，区分小车和格口</param>
        /// <param name="brush">小车颜色</param>
        /// <param name="number">起始号码</param>
        /// <param name="space">小车间距</param>
        private int DrewCar(double startPointX, double startPointY, double width, double height, int carCount, int distance, int xNumber, int yNumber, double angleTrim, string key, Brush brush, int number = 1, double space = 3)
        {
            // Lays the cars out as a stadium-shaped loop: a top row and a bottom row of xNumber
            // cars, joined at each end by two arcs of yNumber/2 cars, with optional upright cars
            // between the arcs. Cars go counterclockwise on screen: down the left side, left to
            // right along the bottom, up the right side, then right to left along the top. The
            // method returns the label that follows the last car.
            double addWidth = 0;
            double addHeight = 0;
            double xProjection = 0;
            double yProjection = 0;
            // 180 / yNumber is integer division, so arc steps are whole degrees: 18 cars give 10
            // degrees per step, while 14 give 12 rather than 12.86. angleTrim is subtracted after
            // the division.
            double angle = 180 / yNumber - angleTrim;
            // Sums the cosine and sine of each arc step to find how far one arc reaches sideways
            // and downward, in car widths. With yNumber 18 (10-degree steps), the nine cosines sum
            // to about 5.216 and the nine sines to about 6.216.
            for (int i = 0; i < yNumber / 2; i++)
            {
                addWidth += Math.Sin(Math.PI * (90 - (i + 1) * angle) / 180);
                addHeight += Math.Sin(Math.PI * ((i + 1) * angle) / 180);
            }
            // Largest car size that fits across the canvas: the width left after both margins and
            // the row gaps, divided by the row count plus both arcs' reach plus two. With width
            // 1600, start 70, 35 cars, spacing 3 and a reach of 5.216, this gives (1600 − 140 −
            // 102) / (35 + 10.432 + 2) ≈ 28.63.
            double globalWidthTemp = (canvasWidth - 2 * startPointX - (xNumber - 1) * space) / (xNumber + 2 * addWidth + 2);
            // Only shrinking is applied. For the example, 28.63 replaces the size of 30,
            // proportion becomes about 0.954 and the start moves to about (66.8, 85.9). A fit of
            // 30 or more, or a non-positive fit, keeps the size passed in; space is never scaled.
            if (globalWidthTemp > 0 && globalWidthTemp < 30)
            {
                width = globalWidthTemp;
                height = globalWidthTemp;
                globalWidth = globalWidthTemp;
                proportion = globalWidthTemp / 30;
                startPointX *= proportion;
                startPointY *= proportion;
            }
            else
            {
                globalWidth = width;
            }
            // Horizontal and vertical reach of one arc in canvas units, used to offset the rows
            // from the arcs and to set the loop's height.
            xProjection = addWidth * width;
            yProjection = addHeight * width;

            // In ascending mode the first car is labelled one past the start, so with
            // carBeginNumber 1 the upper-left arc begins at 2.
            if (carDirection == 0)
            {
                number++;
            }

            //左上边缘开始
            addWidth = 0;
            addHeight = 0;
            for (int i = 0; i < yNumber / 2; i++)
            {
                addWidth += Math.Sin(Math.PI * (90 - (i + 1) * angle) / 180);
                addHeight += Math.Sin(Math.PI * ((i + 1) * angle) / 180);

                // Each upper-left arc car is a square rotated by a growing negative angle about
                // its lower-left corner, stepping outward and down along the arc.
                DoDrewTetragonum(canvas, startPointX + xProjection + height - width * addWidth, startPointY + width * addHeight, 0, 0, width, height, -angle * (i + 1), 0, height, key + number, brush);
                if (carDirection == 0)
                {
                    number = updateNumber(number, carCount);
                }
                else
                {
                    number = updateNumber2(number, carCount);
                }
            }
            //左侧中部小车开始
            if (carStyle == 1)
            {
                for (int j = 0; j < carYMidNumberConfig; j++)
                {
                    DoDrewTetragonum(canvas, startPointX + xProjection + height - width * addWidth, startPointY + width * addHeight + (width + space) * (j + 1), 0, 0, width, height, -90, 0, height, key + number, brush);
                    if (carDirection == 0)
                    {
                        number = updateNumber(number, carCount);
                    }
                    else
                    {
                        number = updateNumber2(number, carCount);
                    }
                }
            }
            else if (carStyle == 0)
            {
                carYMidNumberConfig = 0;
            }
            //左下边缘开始
            addWidth = 0;
            addHeight = 0;
            int p;
            // The lower arcs are drawn from the middle outward but labelled from the far end back,
            // so the numbers run on continuously along the loop. Ascending with number 10 and
            // yNumber 18, p = 18 and the labels run 18, 17 and so on down to 10, while number
            // still advances nine times to 19. p − i does not go through updateNumber, so it does
            // not wrap at carCount.
            if (carDirection == 0)
            {
                p = number + yNumber / 2 - 1;
            }
            else
            {
                p = number - yNumber / 2 + 1;
            }
            for (int i = 0; i < yNumber / 2; i++)
            {
                addWidth += Math.Sin(Math.PI * (90 - (i + 1) * angle) / 180);
                addHeight += Math.Sin(Math.PI * ((i + 1) * angle) / 180);
                // These cars turn by a positive angle about their top-left corner, mirroring the
                // upper arc. Their Y adds the loop height, the distance and any upright cars.
                DoDrewTetragonum(canvas, startPointX + xProjection + height - width * addWidth, startPointY + height + yProjection * 2 + space + distance - width * addHeight + (width + space) * carYMidNumberConfig, 0, 0, width, height, angle * (i + 1), 0, 0, carDirection == 0 ? key + (p - i) : key + (p + i), brush);
                if (carDirection == 0)
                {
                    number = updateNumber(number, carCount);
                }
                else
                {
                    number = updateNumber2(number, carCount);
                }
            }
            //下中部小车开始
            for (int i = 0; i < xNumber; i++)
            {
                // The bottom row runs left to right, one car pitch (width + space) per car.
                DoDrewTetragonum(canvas, startPointX + xProjection + height + (width + space) * i, startPointY + height + yProjection * 2 + space + distance + (width + space) * carYMidNumberConfig,
                    0, 0, width, height, 0, 0, 0, key + number, brush);
                if (carDirection == 0)
                {
                    number = updateNumber(number, carCount);
                }
                else
                {
                    number = updateNumber2(number, carCount);
                }
            }
            //右下边缘开始
            addWidth = 0;
            addHeight = 0;
            for (int i = 0; i < yNumber / 2; i++)
            {
                addWidth += Math.Sin(Math.PI * (90 - (i + 1) * angle) / 180);
                addHeight += Math.Sin(Math.PI * ((i + 1) * angle) / 180);
                // Right-hand cars rotate about the square's right edge, at (width, 0) here and
                // (width, height) on the upper arc, so the arc bends outward from the last column.
                DoDrewTetragonum(canvas, startPointX + xProjection + height + (width + space) * (xNumber - 1) + width * addWidth, startPointY + height + yProjection * 2 + space + distance - width * addHeight + (width + space) * carYMidNumberConfig, 0, 0, width, height, -angle * (i + 1), width, 0, key + number, brush);
                if (carDirection == 0)
                {
                    number = updateNumber(number, carCount);
                }
                else
                {
                    number = updateNumber2(number, carCount);
                }
            }
            //右侧中部小车开始
            if (carStyle == 1)
            {
                for (int j = 0; j < carYMidNumberConfig; j++)
                {
                    // Right-side upright cars are drawn from bottom to top, continuing the
                    // counterclockwise order.
                    DoDrewTetragonum(canvas, startPointX + xProjection + height + (width + space) * (xNumber - 1) + width * addWidth, startPointY + height + yProjection * 2 + space + distance - width * addHeight + (width + space) * (carYMidNumberConfig - j - 1), 0, 0, width, height, -90, width, 0, key + number, brush);
                    if (carDirection == 0)
                    {
                        number = updateNumber(number, carCount);
                    }
                    else
                    {
                        number = updateNumber2(number, carCount);
                    }
                }
            }
            //右上边缘开始
            addWidth = 0;
            addHeight = 0;
            // Same reversed labelling as on the lower-left arc, so the upper-right arc's numbers
            // run on into the top row.
            if (carDirection == 0)
            {
                p = number + yNumber / 2 - 1;
            }
            else
            {
                p = number - yNumber / 2 + 1;
            }
            for (int i = 0; i < yNumber / 2; i++)
            {
                addWidth += Math.Sin(Math.PI * (90 - (i + 1) * angle) / 180);
                addHeight += Math.Sin(Math.PI * ((i + 1) * angle) / 180);
                DoDrewTetragonum(canvas, startPointX + xProjection + height + (width + space) * (xNumber - 1) + width * addWidth, startPointY + width * addHeight, 0, 0, width, height, angle * (i + 1), width, height, carDirection == 0 ? key + (p - i) : key + (p + i), brush);
                if (carDirection == 0)
                {
                    number = updateNumber(number, carCount);
                }
                else
                {
                    number = updateNumber2(number, carCount);
                }
            }
            //上方中部小车开始
            for (int i = 0; i < xNumber; i++)
            {
                // The top row runs right to left, closing the loop toward the upper-left arc.
                DoDrewTetragonum(canvas, startPointX + xProjection + height + (width + space) * (xNumber - 1) - (width + space) * i, startPointY,
                    0, 0, width, height, 0, 0, 0, key + number, brush);
                //小车方向
                if (carDirection == 0)
                {
                    number = updateNumber(number, carCount);
                }
                else
                {
                    number = updateNumber2(number, carCount);
                }
            }
            // Label after the last car; AutoResolution does not keep it.
            return number;
        }


        /// <summary>
        /// 绘制格口
        /// </summary>
        /// <param name="startPointX">起始点X</param>
        /// <param name="startPointY">起始点Y</param>
        /// <param name="width">格口宽度</param>
        /// <param name="height">格口高度</param>
        /// <param name="slotCount">格口数量</param>
        /// <param name="distanceY">y轴方向距离——小车方向</param>
        /// <param name="distanceX">x轴方向距离</param>
        /// <param name="adjustX">个别格口调整X轴距离</param>
        /// <param name="adjustY">个别格口调整Y轴距离</param>
        /// <param name="xNumber">x轴数量</param>
        /// <param name="yNumber">y轴数量</param>
        /// <param name="carXNumber">小车横向数量</param>
        /// <param name="angleTrim">增加角度补偿（画画布时横向显示边界，已知角度，通过正观、反观叠加位移距离补偿）</param>
        /// <param name="key">键值对应标号，区分格口和小车</param>
        /// <param name="brush">格口颜色</param>
        /// <param name="number">起始号码</param>
        /// <param name="space">格口间距</param>
        private int DrewSlot(double startPointX, double startPointY, double width, double height, int slotCount, double distanceY, double distanceX, double adjustX, double adjustY, int xNumber, int yNumber, int carXNumber, double angleTrim, string key, Brush brush, int number = 1, double space = 15)
        {
            // Draws one ring of slots around the cars with the same arcs-and-rows pattern as
            // DrewCar. Every slot is named and labelled "S" plus slotNumberMap[position], so both
            // rings share one set of names and show numbers from the mapping file. key only
            // selects behaviour: "S" is the outer ring with stop buttons, and "I" is the inner
            // ring with supplies and stop buttons. The method returns the next unused position.
            double addWidth = 0;
            double addHeight = 0;
            double xProjection = 0;
            double yProjection = 0;
            // Same integer-division step as in DrewCar, with yNumber here being the ring's
            // vertical slot count.
            double angle = 180 / yNumber - angleTrim;
            double supplyWidthTemp = supplyWidth;
            double supplySpaceTemp = supplySpace;
            double supplyLongHypotenuseTemp = supplyLongHypotenuse;
            for (int i = 0; i < yNumber / 2; i++)
            {
                addWidth += Math.Sin(Math.PI * (90 - (i + 1) * angle) / 180);
                addHeight += Math.Sin(Math.PI * ((i + 1) * angle) / 180);
            }
            // Follows DrewCar's shrink decision. Slots become the car size plus 5 × proportion,
            // and every offset and supply dimension is scaled by proportion. With proportion 0.954
            // and car size 28.63, a slot is about 33.4 wide.
            if (globalWidth > 0 && globalWidth < 30)
            {
                width = globalWidth + 5 * proportion;
                height = globalWidth + 5 * proportion;
                startPointX *= proportion;
                startPointY *= proportion;
                space *= proportion;
                distanceY *= proportion;
                distanceX *= proportion;
                adjustX *= proportion;
                adjustY *= proportion;
                supplyWidthTemp = supplyWidth * proportion;
                supplySpaceTemp = supplySpace * proportion;
                supplyLongHypotenuseTemp = supplyLongHypotenuse * proportion;
            }
            xProjection = addWidth * width;
            yProjection = addHeight * width;
            //左上角开始
            addWidth = 0;
            addHeight = 0;
            for (int i = 0; i < yNumber / 2; i++)
            {
                addWidth += Math.Sin(Math.PI * (90 - (i + 1) * angle) / 180);
                addHeight += Math.Sin(Math.PI * ((i + 1) * angle) / 180);
                // With slotStyle 1, the first slotOutYNoneNumber (outer) or slotInYNoneNumber
                // (inner) steps of this arc are left empty and use up no position.
                if (slotStyle == 1 && key.Equals("S") && i < slotOutYNoneNumber)
                {

                }
                else if (slotStyle == 1 && key.Equals("I") && i < slotInYNoneNumber)
                {

                }
                else
                {
                    DoDrewTetragonum(canvas, startPointX + xProjection + height - width * addWidth - space * addWidth, startPointY + width * addHeight + space * addHeight + adjustY, 0, 0, width, height, -angle * (i + 1), 0, height, "S" + slotNumberMap[number], brush);
                    number = updateNumber(number, slotCount);
                }

            }
            //左侧中部格口开始
            for (int j = 0; j < slotYMidNumberConfig; j++)
            {
                int slotNumber = slotNumberMap[number];
                // Only the inner ring checks hideSlots in its side columns. A hidden slot is not
                // drawn but still uses up its position, so later numbers stay aligned.
                if (key.Equals("I") && hideSlots != null && hideSlots.Length != 0)
                {
                    bool isContinue = false;
                    foreach (string hideNumber in hideSlots)
                    {
                        if (slotNumber.ToString().Equals(hideNumber)) { isContinue = true; break; }
                    }

                    if (isContinue)
                    {
                        number = updateNumber(number, slotCount);
                        continue;
                    }
                }
                DoDrewTetragonum(canvas, startPointX + xProjection + height - width * addWidth - space * addWidth, startPointY + width * addHeight + space * addHeight + (width + space) * (j + 1) + adjustY, 0, 0, width, height, -90, 0, height, "S" + slotNumberMap[number], brush);
                number = updateNumber(number, slotCount);
            }
            //左下角开始
            addWidth = 0;
            addHeight = 0;
            // The lower-left arc is labelled backwards from p, as in DrewCar. With slotStyle 0,
            // yNumber 14 and three skipped steps, p is number + 6 and only i = 3 to 6 are drawn,
            // with labels from number + 3 down to number. number advances four times, so skipping
            // loses no position.
            int p = number + yNumber / 2 - 1;
            for (int i = 0; i < yNumber / 2; i++)
            {
                addWidth += Math.Sin(Math.PI * (90 - (i + 1) * angle) / 180);
                addHeight += Math.Sin(Math.PI * ((i + 1) * angle) / 180);
                if (slotStyle == 0 && key.Equals("S") && i < slotOutYNoneNumber)
                {
                    continue;
                }
                else if (slotStyle == 0 && key.Equals("I") && i < slotInYNoneNumber)
                {
                    continue;
                }
                else if (slotStyle == 0)
                {
                    DoDrewTetragonum(canvas, startPointX + xProjection + height - width * addWidth - space * addWidth, startPointY + height + yProjection * 2 + distanceY - width * addHeight - space * addHeight + (width + space) * slotYMidNumberConfig, 0, 0, width, height, angle * (i + 1), 0, 0, "S" + slotNumberMap[p - i], brush);
                }
                else if (slotStyle == 1)
                {
                    DoDrewTetragonum(canvas, startPointX + xProjection + height - width * addWidth - space * addWidth, startPointY + height + yProjection * 2 + distanceY - width * addHeight - space * addHeight + (width + space) * slotYMidNumberConfig + adjustY, 0, 0, width, height, angle * (i + 1), 0, 0, "S" + slotNumberMap[p - i], brush);
                }
                // For slotStyle values other than 0 and 1 nothing is drawn on this arc, yet each
                // step still uses up a position.
                number = updateNumber(number, slotCount);
            }
            //下中部格口开始
            p = number + xNumber - 1;
            for (int i = 0; i < xNumber; i++)
            {
                int slotNumber = slotNumberMap[p - i];
                // Only the outer ring applies hideSlots to its bottom row; a hidden slot still
                // uses up its position.
                if (key.Equals("S") && hideSlots != null && hideSlots.Length != 0)
                {
                    bool isContinue = false;
                    foreach (string hideNumber in hideSlots)
                    {
                        if (slotNumber.ToString().Equals(hideNumber)) { isContinue = true; break; }
                    }

                    if (isContinue)
                    {
                        number = updateNumber(number, slotCount);
                        continue;
                    }
                }
                // slotStyle 0 anchors the row's right end to the car row's length, (globalWidth +
                // 3) × carXNumber, which is the car size plus DrewCar's fixed spacing of 3. Other
                // styles build the row from the slot pitch, starting on the left.
                if (slotStyle == 0)
                {
                    DoDrewTetragonum(canvas, startPointX + xProjection + height + (globalWidth + 3) * carXNumber - (width + space) * i - width + distanceX, startPointY + height + yProjection * 2 + distanceY + (width + space) * slotYMidNumberConfig + adjustY, 0, 0, width, height, 0, 0, 0, "S" + slotNumberMap[p - i], brush);
                }
                else if (slotStyle == 1)
                {
                    DoDrewTetragonum(canvas, startPointX + xProjection + height + (width + space) * (xNumber - 1) - (width + space) * i + distanceX, startPointY + height + yProjection * 2 + distanceY + (width + space) * slotYMidNumberConfig + adjustY, 0, 0, width, height, 0, 0, 0, "S" + slotNumberMap[p - i], brush);

                }
                else
                {
                    DoDrewTetragonum(canvas, startPointX + xProjection + height + (width + space) * (xNumber - 1) - (width + space) * i + distanceX, startPointY + height + yProjection * 2 + distanceY + (width + space) * slotYMidNumberConfig + adjustY, 0, 0, width, height, 0, 0, 0, "S" + slotNumberMap[p - i], brush);
                }
                number = updateNumber(number, slotCount);
            }
            // Outer ring: one stop button at the right end of the bottom row, then a group of two
            // below the row, starting at stopBottomOutStartX.
            if (key.Equals("S"))
            {
                DrewStopButton(startPointX + xProjection + 2 * height + (globalWidth + 3) * carXNumber, startPointY + height + yProjection * 2 + distanceY + (width + space) * slotYMidNumberConfig + adjustY, stopButtonWidth, stopButtonWidth, stopInDistance, 1, "P", Brushes.White, 0);
                // Computed once from the bottom row's left edge and then kept in the field.
                if (stopBottomOutStartX == 0)
                {
                    stopBottomOutStartX = startPointX + xProjection + height;
                }
                DrewStopButton(stopBottomOutStartX, startPointY + height + yProjection * 2 + distanceY + (width + space) * slotYMidNumberConfig + adjustY + height, stopButtonWidth, stopButtonWidth, stopOutDistance, 2, "P", Brushes.White, 0);
            }
            else
            {
                //供件台
                if (slotStyle == 0)
                {
                    // With slotStyle 0, the bottom supplies start near the row's left end, one
                    // slot height plus 50 below it. Otherwise they sit back from the car row's
                    // right end by the stations' total spread, at the row's own height. Both use
                    // style 1 and a 180-degree turn, and each call uses supplyCount entries of
                    // supplyNumbers.
                    DrewSupply(startPointX + xProjection + 2 * height + (supplyLongHypotenuseTemp - Math.Cos(Math.PI * supplyAngle / 180) * supplyWidthTemp) + supplyWidthTemp, startPointY + height + yProjection * 2 + distanceY + (width + space) * slotYMidNumberConfig + adjustY + height + 50, supplyLongHypotenuseTemp, -slotOutDistanceXConfig, supplyWidthTemp, 180, supplyAngle, "Y", supplyCount, Brushes.LightSkyBlue, 1, supplySpaceTemp);
                }
                else
                {
                    DrewSupply(startPointX + xProjection + 2 * height + (globalWidth + 3) * carXNumber - (supplyWidthTemp + supplySpaceTemp) * supplyCount - supplyWidthTemp + (supplyLongHypotenuseTemp - Math.Cos(Math.PI * supplyAngle / 180) * supplyWidthTemp) + supplyWidthTemp, startPointY + height + yProjection * 2 + distanceY + (width + space) * slotYMidNumberConfig + adjustY, supplyLongHypotenuseTemp, slotOutDistanceXConfig, supplyWidthTemp, 180, supplyAngle, "Y", supplyCount, Brushes.LightSkyBlue, 1, supplySpaceTemp);
                }
                // Computed once from the row's left edge and then kept.
                if (stopBottomInStartX == 0)
                {
                    stopBottomInStartX = startPointX + xProjection + 2 * height;
                }
                DrewStopButton(stopBottomInStartX, startPointY + height + yProjection * 2 + distanceY + (width + space) * slotYMidNumberConfig + adjustY - stopButtonWidth, stopButtonWidth, stopButtonWidth, stopInDistance, 2, "P", Brushes.White, 0);
                //计算本身长度
                double stopBottomInNextX = stopBottomInStartX + 2 * stopInDistance - (globalWidth + 3) * 1.5;
                DrewStopButton(stopBottomInNextX, startPointY + height + yProjection * 2 + distanceY + (width + space) * slotYMidNumberConfig + adjustY - stopButtonWidth, stopButtonWidth, stopButtonWidth, stopInDistance, 1, "P", Brushes.White, 0);
            }
            //右下角开始
            addWidth = 0;
            addHeight = 0;
            for (int i = 0; i < yNumber / 2; i++)
            {
                addWidth += Math.Sin(Math.PI * (90 - (i + 1) * angle) / 180);
                addHeight += Math.Sin(Math.PI * ((i + 1) * angle) / 180);
                // Lower-right arc: with slotStyle 1 its first steps stay empty, mirroring the
                // upper-left arc.
                if (slotStyle == 1 && key.Equals("S") && i < slotOutYNoneNumber)
                {

                }
                else if (slotStyle == 1 && key.Equals("I") && i < slotInYNoneNumber)
                {

                }
                else
                {


                    // The right-hand arcs and column are anchored to the last car, (globalWidth +
                    // 3) × (carXNumber − 1), plus adjustX.
                    DoDrewTetragonum(canvas, startPointX + xProjection + height + (globalWidth + 3) * (carXNumber - 1) + width * addWidth + space * addWidth + adjustX, startPointY + height + yProjection * 2 + distanceY - width * addHeight - space * addHeight + (width + space) * slotYMidNumberConfig, 0, 0, width, height, -angle * (i + 1), width, 0, "S" + slotNumberMap[number], brush);
                    number = updateNumber(number, slotCount);
                }
            }
            //右侧中部格口开始
            for (int j = 0; j < slotYMidNumberConfig; j++)
            {
                int slotNumber = slotNumberMap[number];
                // The inner ring hides side-column slots here too, and hidden slots still use up
                // their positions.
                if (key.Equals("I") && hideSlots != null && hideSlots.Length != 0)
                {
                    bool isContinue = false;
                    foreach (string hideNumber in hideSlots)
                    {
                        if (slotNumber.ToString().Equals(hideNumber)) { isContinue = true; break; }
                    }

                    if (isContinue)
                    {
                        number = updateNumber(number, slotCount);
                        continue;
                    }
                }
                DoDrewTetragonum(canvas, startPointX + xProjection + height + (globalWidth + 3) * (carXNumber - 1) + width * addWidth + space * addWidth + adjustX, startPointY + height + yProjection * 2 + distanceY - width * addHeight - space * addHeight + (width + space) * (slotYMidNumberConfig - j - 1), 0, 0, width, height, -90, width, 0, "S" + slotNumberMap[number], brush);
                number = updateNumber(number, slotCount);
            }
            //右上角开始
            addWidth = 0;
            addHeight = 0;
            // The upper-right arc is labelled backwards from p. With slotStyle 0 its first steps
            // stay empty without using up positions, as on the lower-left arc.
            p = number + yNumber / 2 - 1;
            for (int i = 0; i < yNumber / 2; i++)
            {
                addWidth += Math.Sin(Math.PI * (90 - (i + 1) * angle) / 180);
                addHeight += Math.Sin(Math.PI * ((i + 1) * angle) / 180);
                if (slotStyle == 0 && key.Equals("S") && i < slotOutYNoneNumber)
                {

                }
                else if (slotStyle == 0 && key.Equals("I") && i < slotInYNoneNumber)
                {

                }
                else
                {
                    DoDrewTetragonum(canvas, startPointX + xProjection + height + (globalWidth + 3) * (carXNumber - 1) + width * addWidth + space * addWidth + adjustX, startPointY + width * addHeight + space * addHeight, 0, 0, width, height, angle * (i + 1), width, height, "S" + slotNumberMap[p - i], brush);
                    number = updateNumber(number, slotCount);
                }
            }

            // Outer ring: two stop buttons above the top row, starting from stopTopOutStartX.
            if (key.Equals("S"))
            {
                if (stopTopOutStartX == 0)
                {
                    // Computed once: the left end of a slot row, measured back from the car row's
                    // right end, plus adjustX and one button width.
                    stopTopOutStartX = startPointX + xProjection + height + (globalWidth + 3) * carXNumber - (width + space) * xNumber + adjustX + stopButtonWidth;
                }
                DrewStopButton(stopTopOutStartX, startPointY - stopButtonWidth, stopButtonWidth, stopButtonWidth, stopOutDistance, 2, "P", Brushes.White, 0);
            }
            else
            {
                //供件台
                if (slotStyle == 0)
                {
                    // With slotStyle 0, the top supplies sit back from the car row's right end at
                    // the row's top, using style 0 and a 180-degree turn. Otherwise they start at
                    // the left end, one slot height lower, using style 1 and no turn.
                    DrewSupply(startPointX + xProjection + 2 * height + (globalWidth + 3) * carXNumber - (supplyWidthTemp + supplySpaceTemp) * supplyCount - supplyWidthTemp + (supplyLongHypotenuseTemp - Math.Cos(Math.PI * supplyAngle / 180) * supplyWidthTemp) + supplyWidthTemp, startPointY, supplyLongHypotenuseTemp, slotOutDistanceXConfig, supplyWidthTemp, 180, supplyAngle, "Y", supplyCount, Brushes.LightSkyBlue, 0, supplySpaceTemp);
                }
                else
                {
                    DrewSupply(startPointX + xProjection + 2 * height, startPointY + height, supplyLongHypotenuseTemp, -slotOutDistanceXConfig, supplyWidthTemp, 0, supplyAngle, "Y", supplyCount, Brushes.LightSkyBlue, 1, supplySpaceTemp);
                }
                if (stopTopInStartX == 0)
                {
                    // Computed once and kept: 1.2 slot pitches are added to the top row's start
                    // and one button step is subtracted.
                    stopTopInStartX = startPointX + xProjection + height + (globalWidth + 3) * carXNumber - (width + space) * xNumber + adjustX + stopButtonWidth - stopInDistance + (width + space) * 1.2;
                }
                DrewStopButton(stopTopInStartX, startPointY + height, stopButtonWidth, stopButtonWidth, stopInDistance, 1, "P", Brushes.White, 0);
                //计算本身长度
                double stopTopInNextX = stopTopInStartX + stopInDistance - (globalWidth + 3) * 2;
                DrewStopButton(stopTopInNextX, startPointY + height, stopButtonWidth, stopButtonWidth, stopInDistance, 2, "P", Brushes.White, 0);
            }
            //上中部格口开始
            for (int i = 0; i < xNumber; i++)
            {
                //上方格口起始第一个漏掉的小车位置
                if (slotStyle == 0)
                {
                    // slotStyle 0 builds the top row from the left at the slot pitch; slotStyle 1
                    // anchors its right end to the car row plus adjustX. In both cases the row
                    // runs right to left with rising positions and does not check hideSlots.
                    DoDrewTetragonum(canvas, startPointX + xProjection + height + (width + space) * (xNumber - 1) - (width + space) * i + distanceX, startPointY, 0, 0, width, height, 0, 0, 0, "S" + slotNumberMap[number], brush);
                }
                else if (slotStyle == 1)
                {
                    DoDrewTetragonum(canvas, startPointX + xProjection + height + (globalWidth + 3) * carXNumber - (width + space) * i - width + adjustX + distanceX, startPointY, 0, 0, width, height, 0, 0, 0, "S" + slotNumberMap[number], brush);

                }
                else
                {
                    DoDrewTetragonum(canvas, startPointX + xProjection + height + (width + space) * (xNumber - 1) - (width + space) * i + distanceX, startPointY, 0, 0, width, height, 0, 0, 0, "S" + slotNumberMap[number], brush);
                }
                number = updateNumber(number, slotCount);
            }
            // Next unused position; AutoResolution passes the outer ring's value on to the inner
            // ring.
            return number;
        }

        /// <summary>
        /// 绘制字体
        /// </summary>
        /// <param name="width">字体区域宽度</param>
        /// <param name="height">字体区域高度</param>
        private void DrewMessage(double width, double height)
        {
            // fontSize is a field, so this increase lasts. A configured 7 gives cars 7 and legend
            // 9 on the first redraw, then cars 9 and legend 11, and stays at 11 after that. The
            // cars and slots drawn before this call use the value as it stood then.
            if (fontSize < 10)
            {
                fontSize += 2;
            }
            // Writes five motor lines into MachineGroup, named TxtBlockMachine1 to
            // TxtBlockMachine5 for MachineStatus. For i = 2 to 5 it also adds one legend row to
            // ColorGroup, for cars, slots, supplies and stop buttons in that order.
            for (int i = 1; i < 6; i++)
            {
                DoDrewTextBlock(carControl.MachineGroup, 0, 0, 0, 0, width * 10, height, "电机" + i + "：无信息", "Machine" + i);
                if (i == 2)
                {
                    int width1 = 3;
                    StackPanel messageGroup = CreateStackPanel(carControl.ColorGroup);
                    DoDrewTextBlock(messageGroup, 0, 0, 0, 0, width * width1, height, "小车颜色：", "MessageName" + i);
                    showColorMessage(messageGroup, height, width, "CarColor1", CarStatusColor(1), "空托盘");
                    showColorMessage(messageGroup, height, width, "CarColor2", CarStatusColor(2), "未识别");
                    showColorMessage(messageGroup, height, width, "CarColor3", CarStatusColor(3), "故障中");
                    showColorMessage(messageGroup, height, width, "CarColor4", CarStatusColor(4), "无信息");
                    showColorMessage(messageGroup, height, width, "CarColor5", CarStatusColor(5), "锁格中");
                    showColorMessage(messageGroup, height, width, "CarColor6", CarStatusColor(6), "正常");
                    showColorMessage(messageGroup, height, width, "CarColor7", CarStatusColor(7), "上件");
                }
                if (i == 3)
                {
                    int width1 = 3;
                    StackPanel messageGroup = CreateStackPanel(carControl.ColorGroup);
                    DoDrewTextBlock(messageGroup, 0, 0, 0, 0, width * width1, height, "格口颜色：", "MessageName" + i);
                    // Several legend rows reuse the same names, such as SlotColor1.
                    // DoDrewTextBlock unregisters and then registers each name, so every name ends
                    // up on the latest block.
                    showColorMessage(messageGroup, height, width, "SlotColor1", Brushes.Green, "正常");
                    showColorMessage(messageGroup, height, width, "SlotColor2", Brushes.Red, "锁格");
                    showColorMessage(messageGroup, height, width, "SlotColor4", Brushes.Yellow, "满格");
                    showColorMessage(messageGroup, height, width, "SlotColor3", Brushes.Blue, "锁格&满格");
                }
                if (i == 4)
                {
                    int width1 = 3;
                    StackPanel messageGroup = CreateStackPanel(carControl.ColorGroup);
                    DoDrewTextBlock(messageGroup, 0, 0, 0, 0, width * width1, height, "供件台颜色：", "MessageName" + i);
                    showColorMessage(messageGroup, height, width, "SlotColor1", Brushes.LightSkyBlue, "初始");
                    showColorMessage(messageGroup, height, width, "SlotColor2", Brushes.Pink, "待机");
                    showColorMessage(messageGroup, height, width, "SlotColor3", Brushes.LightGreen, "运行");
                    showColorMessage(messageGroup, height, width, "SlotColor4", Brushes.Red, "急停");
                    showColorMessage(messageGroup, height, width, "SlotColor5", Brushes.LightGray, "故障");
                }
                if (i == 5)
                {
                    int width1 = 3;
                    StackPanel messageGroup = CreateStackPanel(carControl.ColorGroup);
                    DoDrewTextBlock(messageGroup, 0, 0, 0, 0, width * width1, height, "急停位颜色：", "MessageName" + i);
                    showColorMessage(messageGroup, height, width, "SlotColor1", Brushes.Gray, "正常");
                    showColorMessage(messageGroup, height, width, "SlotColor2", Brushes.Red, "急停");
                }
            }
        }

        /// <summary>
        /// One legend entry: a colour swatch one cell wide followed by a caption three cells wide.
        /// The swatch gets empty text, so DoDrewTetragonum names it just "number", and each new
        /// swatch takes over that name.
        /// </summary>
        private void showColorMessage(Panel panel, double height, double width, string key, SolidColorBrush brush, string message)
        {
            DoDrewTetragonum(panel, 0, 0, 0, 0, width, height, 0, 0, 0, "", brush);
            DoDrewTextBlock(panel, 0, 0, 0, 0, width * 3, height, message, key);
        }

        /// <summary>
        /// Adds a horizontal row to the given panel and returns it, so legend entries can be
        /// appended left to right.
        /// </summary>
        private StackPanel CreateStackPanel(Panel panel)
        {
            StackPanel mess = new StackPanel();
            mess.Orientation = Orientation.Horizontal;
            mess.Margin = new System.Windows.Thickness(5, 5, 5, 0);
            panel.Children.Add(mess);
            return mess;
        }

        /// <summary>
        /// 绘制供件台
        /// </summary>
        /// <param name="startPointX">起始点X</param>
        /// <param name="startPointY">起始点Y</param>
        /// <param name="longHypotenuse">供件台斜线长度</param>
        /// <param name="slotOutDistanceX">供件台底部横坐标</param>
        /// <param name="width">供件台宽度</param>
        /// <param name="turn">供件台翻转角度</param>
        /// <param name="angle">供件台与格口间的角度</param>
        /// <param name="text">供件台的key</param>
        /// <param name="number">供件台个数</param>
        /// <param name="brush">供件台颜色</param>
        /// <param name="space">供件台间距</param>
        private void DrewSupply(double startPointX, double startPointY, double longHypotenuse, double slotOutDistanceX, double width, double turn, double angle, string text, int number, Brush brush, int style, double space = 3)
        {
            // Does nothing while supplyable is 0, and in that case supplyPosition does not
            // advance.
            if (supplyable == 0)
            {
                return;
            }

            // Each station is a four-point shape: a base of length width at startY, and two edges
            // leaning at angle. The long edge starts at the base start; the short edge,
            // longHypotenuse − cos × width long, starts at the base end. With angle 35, width 50
            // and a long edge of 95, the short edge is about 54.0.
            double cos = Math.Cos(Math.PI * angle / 180);
            double sin = Math.Sin(Math.PI * angle / 180);
            double shortHypotenuse = 0;
            shortHypotenuse = longHypotenuse - cos * width;
            double textPositeionX = 0;
            double textPosition = 0;

            List<double[]> points = new List<double[]>();

            // Style 0 builds each base to the right of its start point and any other style builds
            // it to the left; stations are spaced width + space apart in X.
            if (style == 0)
            {
                for (int i = 0; i < number; i++)
                {
                    points.Add(new double[] { i * (width + space) + startPointX, startPointY });
                    points.Add(new double[] { i * (width + space) + startPointX + width, startPointY });
                    // With those numbers, the points from base start (x, y) are (x, y), (x + 50,
                    // y), (x + 94.3, y − 31.0) and (x + 77.8, y − 54.5).
                    points.Add(new double[] { i * (width + space) + startPointX + width + shortHypotenuse * cos, startPointY - shortHypotenuse * sin });
                    points.Add(new double[] { i * (width + space) + startPointX + longHypotenuse * cos, startPointY - longHypotenuse * sin });
                    // For turns in [0, 180), the label sits two thirds of the way along the base
                    // and sin × width above it. Otherwise it starts one base width away from
                    // points[0], which is to the left for style 0 and to the right for style 1.
                    if (turn >= 0 && turn < 180)
                    {
                        textPositeionX = points[0][0] + (points[1][0] - points[0][0]) * 2 / 3;
                        textPosition = points[0][1] - sin * width;
                    }
                    else
                    {
                        textPositeionX = points[0][0] - (points[1][0] - points[0][0]) * 3 / 3;
                        textPosition = points[0][1];
                    }

                    // The shape turns about its own base start, but the label is not rotated. Each
                    // station uses one supplyNumbers entry.
                    DoDrePolygon(points, sin * width, sin * width, textPositeionX, textPosition, turn, i * (width + space) + startPointX, startPointY, text + supplyNumbers[supplyPosition], brush);
                    supplyPosition++;
                    // Cleared for each station, so points[0] and points[1] always refer to the
                    // current base.
                    points.Clear();
                }
            }
            else
            {
                for (int i = 0; i < number; i++)
                {
                    points.Add(new double[] { i * (width + space) + startPointX, startPointY });
                    points.Add(new double[] { i * (width + space) + startPointX - width, startPointY });
                    points.Add(new double[] { i * (width + space) + startPointX - width - shortHypotenuse * cos, startPointY - shortHypotenuse * sin });
                    points.Add(new double[] { i * (width + space) + startPointX - longHypotenuse * cos, startPointY - longHypotenuse * sin });
                    if (turn >= 0 && turn < 180)
                    {
                        textPositeionX = points[0][0] + (points[1][0] - points[0][0]) * 2 / 3;
                        textPosition = points[0][1] - sin * width;
                    }
                    else
                    {
                        textPositeionX = points[0][0] - (points[1][0] - points[0][0]) * 3 / 3;
                        textPosition = points[0][1];
                    }

                    DoDrePolygon(points, sin * width, sin * width, textPositeionX, textPosition, turn, i * (width + space) + startPointX, startPointY, text + supplyNumbers[supplyPosition], brush);
                    supplyPosition++;
                    points.Clear();
                }
            }


        }



        /// <summary>
        /// 绘制急停
        /// </summary>
        private void DrewStopButton(double startPointX, double startPointY, double width, double height, double distance, int number, string key, Brush brush, double space)
        {
            // Draws number square buttons in a row, distance apart, named "numberP" plus the next
            // stopButtonNumbers entries. While stopable is 0 nothing is drawn and no labels are
            // used.
            if (stopable == 0)
            {
                return;
            }
            for (int i = 0; i < number; i++)
            {
                DoDrewTetragonum(canvas, startPointX + distance * i, startPointY,
                       0, 0, width, height, 0, 0, 0, key + stopButtonNumbers[stopBottonPosition], brush);
                stopBottonPosition++;
            }
        }

        /// <summary>
        /// Steps a 1-based loop number forward and wraps it: with Max 104, 103 becomes 104 and 104
        /// becomes 1, and 0 or a negative input also restarts at 1. DrewSlot uses it for all
        /// positions and DrewCar for ascending labels.
        /// </summary>
        private int updateNumber(int number, int Max)
        {
            if (number < Max && number > 0)
            {
                ++number;
                return number;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// This steps a loop number backwards and wraps to Max before 1. Values outside 1..Max
        /// also restart at Max. For example, with Max 106: 2→1, 1→106.
        /// </summary>
        private int updateNumber2(int number, int Max)
        {
            // DrewCar uses this when carDirection is not 0.
            if (number <= Max && number > 1)
            {
                --number;
                return number;
            }
            else
            {
                return Max;
            }
        }

        /// <summary>
        /// 绘制四边形
        /// </summary>
        private void DoDrewTetragonum(Panel panel, double left, double top, double right, double buttom, double width, double height, double angle, double centerX, double centerY, string text, Brush brush)
        {
            // Each cell is a TextBlock with a background, placed by its margin and rotated by
            // angle degrees about (centerX, centerY). text holds a one-character key plus the
            // label: "C12" shows 12 and is named "numberC12". An empty text stays empty and names
            // the block "number".
            TextBlock txt1 = new TextBlock();
            txt1.Margin = new System.Windows.Thickness(left, top, right, buttom);
            txt1.Width = width;
            txt1.Height = height;
            txt1.FontSize = fontSize;
            txt1.Text = text.Equals("") ? text : text.Substring(1);
            // Setting Name requires a valid WPF name, so labels from the settings should contain
            // only letters, digits or underscores; otherwise an ArgumentException is thrown.
            txt1.Name = "number" + text;
            txt1.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            txt1.Padding = new System.Windows.Thickness(2, 5, 2, 2);
            txt1.RenderTransform = new RotateTransform(angle, centerX, centerY);
            txt1.Background = brush;
            panel.Children.Add(txt1);

            //页面布局中执行此段代码将会引发Warning类型异常，该异常不影响功能，如需过滤
            TextBlock text1 = (panel.FindName("number" + text) as TextBlock);
            // An old element's name is released first, because RegisterName throws
            // ArgumentException for a name already in the scope. Afterwards the name always finds
            // the newest element.
            if (text1 != null)
            {
                panel.UnregisterName(txt1.Name);
            }
            panel.RegisterName(txt1.Name, txt1);
        }


        /// <summary>
        /// 绘制供件台
        /// </summary>
        /// <param name="points">点集合</param>
        /// <param name="textHeight">文本框的高度</param>
        /// <param name="textWidth">文本框的宽度</param>
        /// <param name="textPositionX">文本框的左边距</param>
        /// <param name="textPositionY">文本框的上边距</param>
        /// <param name="angle">旋转角度</param>
        /// <param name="centerX">绕X轴向旋转</param>
        /// <param name="centerY">绕Y轴向旋转</param>
        /// <param name="text">供件台的key</param>
        private void DoDrePolygon(List<double[]> points, double textWidth, double textHeight, double textPositionX, double textPositionY, double angle, double centerX, double centerY, string text, Brush brush)
        {
            // Adds a filled shape and an unrotated label to the canvas. The shape is named
            // "polygon" plus text and the label "polygonNumber" plus text, and the visible label
            // drops the key's first character. SupplyStatus finds the shape by its name.
            Polygon polygon = new Polygon
            {
                StrokeThickness = 1,
                Stroke = brush,
                Fill = brush,
                Name = "polygon" + text,
                RenderTransform = new RotateTransform(angle, centerX, centerY),
            };

            foreach (double[] item in points)
            {
                polygon.Points.Add(new Point(item[0], item[1]));
            }

            TextBlock txt1 = new TextBlock();
            txt1.Margin = new System.Windows.Thickness(textPositionX, textPositionY, 0, 0);
            txt1.Width = textWidth;
            txt1.Height = textHeight;
            txt1.FontSize = fontSize;

            txt1.Text = text.Equals("") ? text : text.Substring(1);

            txt1.Name = "polygonNumber" + text;
            txt1.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            txt1.Padding = new System.Windows.Thickness(2, 5, 2, 2);

            canvas.Children.Add(polygon);
            canvas.Children.Add(txt1);

            //页面布局中执行此段代码将会引发Warning类型异常，该异常不影响功能，如需过滤
            Polygon polygon2 = (canvas.FindName("polygon" + text) as Polygon);
            // Both names are released when the shape's name is found, because this method always
            // registers the two together.
            if (polygon2 != null)
            {
                canvas.UnregisterName(polygon.Name);
                canvas.UnregisterName(txt1.Name);
            }
            canvas.RegisterName(polygon.Name, polygon);
            canvas.RegisterName(txt1.Name, txt1);
        }

        private void DoDrewTextBlock(Panel panel, double left, double top, double right, double buttom, double width, double height, string value, string text)
        {
            // Adds a red, ultra-bold caption named "TxtBlock" plus text to the panel, and moves
            // that name to the newest block in the same way as DoDrewTetragonum. MachineStatus
            // relies on these names.
            TextBlock txt1 = new TextBlock();
            txt1.Margin = new System.Windows.Thickness(left, top, right, buttom);
            txt1.Width = width;
            txt1.Height = height;
            txt1.Text = value;
            txt1.Name = "TxtBlock" + text;
            txt1.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            txt1.Padding = new System.Windows.Thickness(2, 5, 2, 2);
            txt1.FontWeight = FontWeights.UltraBold;
            txt1.Foreground = Brushes.Red;
            txt1.FontSize = fontSize;
            panel.Children.Add(txt1);

            //页面布局中执行此段代码将会引发Warning类型异常，该异常不影响功能，如需过滤
            TextBlock text1 = (panel.FindName("TxtBlock" + text) as TextBlock);
            if (text1 != null)
            {
                panel.UnregisterName(txt1.Name);
            }
            panel.RegisterName(txt1.Name, txt1);
        }
    }
}
