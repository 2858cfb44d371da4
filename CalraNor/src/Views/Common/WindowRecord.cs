/*
 * Tracks panel navigation history in two stacks so the user can step back and forward between
 * panels. Action records each visited panel on the back stack, and a normal navigation empties the
 * forward stack. Back moves the current top entry to the forward stack and reloads the entry below
 * it. Forward pops the forward stack and reloads that entry. Both reloads go through the main
 * window's menu manager and pass false as the third argument.
 */
using CalraNor.Views.Common.Beans;
using System.Collections.Generic;

namespace CalraNor.Views.Common
{
    public class WindowRecord
    {
        private static WindowRecord instance;
        public static WindowRecord Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WindowRecord();
                }
                return instance;
            }
        }

        private Stack<RecordBean> backQueue = new Stack<RecordBean>();
        private Stack<RecordBean> forwardQueue = new Stack<RecordBean>();

        /// <summary>
        /// The top of backQueue is the current panel. isNormal marks a fresh navigation, as opposed
        /// to a replay from the history.
        /// </summary>
        public void Action(string panelName,string panelTitle,bool isNormal,bool onlyPanel)
        {
            if(isNormal)
            {
                forwardQueue.Clear();
            }
            if(backQueue.Count < 1)
            {
                backQueue.Push(new RecordBean(panelName, panelTitle, isNormal, onlyPanel));
            }
            else
            {
                RecordBean bean = backQueue.Peek();
                // Only the name is compared, so revisiting the panel already on top adds no entry,
                // even if the title differs.
                if(!bean.Name.Equals(panelName))
                {
                    backQueue.Push(new RecordBean(panelName, panelTitle, isNormal, onlyPanel));
                }
            }
        }

        public void Back()
        {
            // A single entry is the current panel with nothing behind it to return to.
            if(backQueue.Count <= 1)
            {
                return;
            }
            else
            {
                RecordBean bean = backQueue.Pop();
                forwardQueue.Push(bean);
                if (backQueue.Count < 1)
                {
                    return;
                }
                else
                {
                    // The previous entry is popped, not peeked. For back [A,B,C], C goes to
                    // forward and B is removed, leaving [A]. If B's control no longer exists, B
                    // drops out of the history.
                    RecordBean subBean = backQueue.Pop();
                    if (WindowManage.Instance.IsControlExist(subBean.Name))
                    {
                        if(RenbeviaParams.Instance.AppMainWindow == null)
                        {
                            return;
                        }
                        RenbeviaParams.Instance.AppMainWindow.MenuTop.menuManager.LoadNewPanelControl(subBean.Name, subBean.Title, false, subBean.OnlyPanel);
                    }
                }
            }
        }

        public void Forward()
        {
            if(forwardQueue.Count < 1)
            {
                return;
            }
            else
            {
                // The entry is removed from forwardQueue here and is not pushed onto backQueue by
                // this method.
                RecordBean bean = forwardQueue.Pop();
                if (WindowManage.Instance.IsControlExist(bean.Name))
                {
                    if (RenbeviaParams.Instance.AppMainWindow == null)
                    {
                        return;
                    }
                    RenbeviaParams.Instance.AppMainWindow.MenuTop.menuManager.LoadNewPanelControl(bean.Name, bean.Title, false, bean.OnlyPanel);
                }
            }
        }

    }
}
