/*
 * Declares one method giving a component a string-to-string map of actions.
 */
using System;
using System.Collections.Generic;

namespace CalraNor.Views.Panels.Controls.ControlTool
{
    /// <summary>
    /// Datagrid内部需要使用的功能
    /// </summary>
    public interface IAction
    {
        void InitActions(Dictionary<String, String> actions);
    }
}
