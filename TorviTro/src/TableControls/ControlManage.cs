/*
 * Supplies the control panel view. The shared instance is created on first access and reused
 * after. Each GetModel call builds a new ControlCenter and passes this manager to it through
 * SetManage. ShowDefault always reports false.
 */
using TorviTro.Views.Panels;
using CalraNor.Common.Log;
using CalraNor.Views.Panels;
using NorraNor.Views.Common;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls
{
    public class ControlManage : BaseControlManage
    {
        /// <summary>
        /// Created on first access through Instance and kept for the life of the process.
        /// </summary>
        private static ControlManage instance = null;
        public static ControlManage Instance
        {
            get
            {

                if (null == instance)
                {
                    instance = new ControlManage();
                }
                return instance;
            }
        }
        public override bool ShowDefault()
        {
            return false;
        }
        public override UserControl GetModel()
        {
 

            ControlCenter ui = new ControlCenter();
            ui.SetManage(this);


            return ui;




        }
    }
}
