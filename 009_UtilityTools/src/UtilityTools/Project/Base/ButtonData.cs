/*
 * One cheat-panel row: its label, colour, click action, and whether scene unloads keep it.
 */
using System;

namespace UtilityTools.Project.Base
{
    public class ButtonData
    {
        public string Name;

        public CheatButton.ButtonColor Color;

        public bool IsDontDestroyOnLoad;

        public Action Action;
    }
}
