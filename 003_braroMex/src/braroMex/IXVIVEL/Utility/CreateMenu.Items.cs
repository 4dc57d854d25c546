using System.Reflection;
using Microsoft.Office.Core;

namespace braroMex.IXVIVEL.Utility
{
    public partial class ActionCreateMenu
    {
        /// <summary>
        /// Adds a command of the add-in's menu: a button of the popup whose Parameter is the command key menuItem_Click switches on
        /// </summary>
        private void AddMenuItem(string menuCaption, string menuTooltip, string key, CommandBarPopup popup)
        {
            CommandBarButton button = popup.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true) as CommandBarButton;
            button.Caption = menuCaption;
            if (menuTooltip != "")
                button.TooltipText = menuTooltip;
            button.Parameter = key;
            button.Visible = true;
            button.Click += new _CommandBarButtonEvents_ClickEventHandler(menuItem_Click);
            m_btnList.Add(button);
        }
    }
}
