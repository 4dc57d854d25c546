using System.Collections.Generic;
using System.Reflection;
using Microsoft.Office.Core;
using braroMex.IXVIVEL.Classes;

namespace braroMex.IXVIVEL.Utility
{
    public partial class ActionCreateMenu
    {
        /// <summary>
        /// Adds a command of the add-in's menu: a button of the popup whose Parameter is the command key menuItem_Click switches on
        /// </summary>
        private void AddMenuItem(string menuCaption, string menuTooltip, string key, CommandBarPopup popup)
        {
            // The final true makes the button temporary, so Office drops it when the application
            // closes instead of saving it with the command bar.
            CommandBarButton button = popup.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true) as CommandBarButton;
            button.Caption = menuCaption;
            if (menuTooltip != "")
                button.TooltipText = menuTooltip;
            button.Parameter = key;
            button.Visible = true;
            button.Click += new _CommandBarButtonEvents_ClickEventHandler(menuItem_Click);
            // Holding the button keeps its COM wrapper, and with it the Click handler, alive; the
            // list is also what DeleteCustomMenuBraroMex uses to detach the handlers.
            m_btnList.Add(button);
        }

        /// <summary>
        /// Removes the add-in's menu (the popup of the menu XML's Title) from the Worksheet Menu Bar
        /// </summary>
        public void DeleteCustomMenuBraroMex(ThisWorkbook wb)
        {
            CustomMenu objCustomMenu = GetMenuObject();
            CommandBar myCBS = wb.Application.CommandBars["Worksheet Menu Bar"];
            // Matches are collected first and deleted afterwards, so Controls is never changed
            // while it is being enumerated.
            List<CommandBarControl> menus = new List<CommandBarControl>();
            foreach (CommandBarControl control in myCBS.Controls)
            {
                if (control.Caption == objCustomMenu.Title)
                    menus.Add(control);
            }
            foreach (CommandBarControl control in menus)
                control.Delete(Missing.Value);
            if (m_btnList != null)
            {
                foreach (CommandBarButton button in m_btnList)
                    button.Click -= new _CommandBarButtonEvents_ClickEventHandler(menuItem_Click);
                m_btnList.Clear();
            }
        }
    }
}
