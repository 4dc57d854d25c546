// Stand-in for the Office core library (Microsoft.Office.Core, office.dll): the command bars that the
// add-in adds its menu to ("Worksheet Menu Bar", "Task Pane") and the Mso* enumerations the Excel shape
// calls take, with Office's own numbers. A host shows the bars; CommandBarButton.Execute raises Click.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoTrue = -1, msoFalse = 0, msoCTrue = 1, msoTriStateMixed = -2, msoTriStateToggle = -3 }
    public enum MsoControlType { msoControlCustom = 0, msoControlButton = 1, msoControlEdit = 2, msoControlDropdown = 3, msoControlComboBox = 4, msoControlPopup = 10 }
    public enum MsoBarPosition { msoBarLeft = 0, msoBarTop = 1, msoBarRight = 2, msoBarBottom = 3, msoBarFloating = 4, msoBarPopup = 5, msoBarMenuBar = 6 }
    public enum MsoButtonStyle { msoButtonAutomatic = 0, msoButtonIcon = 1, msoButtonCaption = 2, msoButtonIconAndCaption = 3 }
    public enum MsoZOrderCmd { msoBringToFront = 0, msoSendToBack = 1, msoBringForward = 2, msoSendBackward = 3, msoBringInFrontOfText = 4, msoSendBehindText = 5 }
    public enum MsoAutoShapeType { msoShapeRectangle = 1, msoShapeRoundedRectangle = 5, msoShapeOval = 9 }
    public enum MsoTextOrientation
    {
        msoTextOrientationHorizontal = 1, msoTextOrientationUpward = 2, msoTextOrientationDownward = 3,
        msoTextOrientationVerticalFarEast = 4, msoTextOrientationVertical = 5, msoTextOrientationHorizontalRotatedFarEast = 6
    }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);
    public delegate void _CommandBarsEvents_OnUpdateEventHandler();

    /// <summary>The application's command bars, found by name (case-insensitive) or 1-based index.</summary>
    public class CommandBars : IEnumerable
    {
        private readonly List<CommandBar> bars = new List<CommandBar>();

        /// <summary>Raised whenever a bar or one of its controls changes, so a host can redraw its menus.</summary>
        public event _CommandBarsEvents_OnUpdateEventHandler OnUpdate;

        public CommandBars()
        {
            // Excel has many more built-in bars, but this stub creates only these three, so
            // looking up any other built-in bar by name throws.
            Add("Worksheet Menu Bar", MsoBarPosition.msoBarTop, true, false);
            Add("Task Pane", MsoBarPosition.msoBarRight, false, false).Visible = false;
            Add("Cell", MsoBarPosition.msoBarPopup, false, false);
        }

        public int Count { get { return bars.Count; } }

        public CommandBar this[object Index]
        {
            get
            {
                if (Index is string)
                {
                    foreach (CommandBar b in bars)
                        if (string.Equals(b.Name, (string)Index, StringComparison.OrdinalIgnoreCase)) return b;
                    throw new ArgumentException("Command bar not found: " + Index);
                }
                return bars[Convert.ToInt32(Index) - 1];
            }
        }

        public CommandBar ActiveMenuBar { get { return this["Worksheet Menu Bar"]; } }

        /// <summary>
        /// MenuBar and Temporary are ignored here, and a name already in use is accepted again. In
        /// Office, a duplicate name raises an error, and MenuBar true makes the new bar the active
        /// menu bar. ActiveMenuBar in this stub always returns the Worksheet Menu Bar.
        /// </summary>
        public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
        {
            CommandBar bar = new CommandBar(this, Name is string ? (string)Name : "Custom " + (bars.Count + 1));
            if (Position is MsoBarPosition) bar.position = (MsoBarPosition)Position;
            bars.Add(bar);
            Changed();
            return bar;
        }

        internal void Remove(CommandBar bar) { bars.Remove(bar); Changed(); }

        internal void Changed()
        {
            if (OnUpdate != null) OnUpdate();
        }

        public IEnumerator GetEnumerator() { return bars.ToArray().GetEnumerator(); }
    }

    public class CommandBar
    {
        private readonly CommandBars owner;
        internal MsoBarPosition position = MsoBarPosition.msoBarTop;
        private bool visible = true;

        internal CommandBar(CommandBars owner, string name)
        {
            this.owner = owner;
            Name = name;
            Controls = new CommandBarControls(owner, this);
            Width = 200;
            Height = 24;
        }

        public string Name { get; set; }
        public CommandBarControls Controls { get; private set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get { return visible; } set { visible = value; owner.Changed(); } }
        public MsoBarPosition Position { get { return position; } set { position = value; owner.Changed(); } }
        /// <summary>
        /// Any bar is removed here, built-in ones too; Office refuses to delete built-in command
        /// bars.
        /// </summary>
        public void Delete() { owner.Remove(this); }
    }

    public class CommandBarControls : IEnumerable
    {
        private readonly CommandBars owner;
        private readonly List<CommandBarControl> items = new List<CommandBarControl>();

        internal CommandBarControls(CommandBars owner, object parent) { this.owner = owner; Parent = parent; }

        /// <summary>The CommandBar or CommandBarPopup that holds these controls.</summary>
        public object Parent { get; private set; }
        public int Count { get { return items.Count; } }

        public CommandBarControl this[object Index]
        {
            get
            {
                if (Index is string)
                {
                    foreach (CommandBarControl c in items)
                        if (string.Equals(c.Caption, (string)Index, StringComparison.OrdinalIgnoreCase)) return c;
                    throw new ArgumentException("Control not found: " + Index);
                }
                return items[Convert.ToInt32(Index) - 1];
            }
        }

        /// <summary>Adds a control of the given type (a button when Type is missing) before the 1-based
        /// position Before, or at the end.</summary>
        public CommandBarControl Add(object Type = null, object Id = null, object Parameter = null, object Before = null, object Temporary = null)
        {
            MsoControlType type = Type is MsoControlType ? (MsoControlType)Type
                : (Type == null || Type is Missing) ? MsoControlType.msoControlButton : (MsoControlType)Convert.ToInt32(Type);
            CommandBarControl c = type == MsoControlType.msoControlPopup
                ? (CommandBarControl)new CommandBarPopup(owner) : new CommandBarButton(owner);
            c.Type = type;
            c.Parent = this;
            // Id is only stored here; in Office, the Id of a built-in control adds a copy of that
            // control with its caption and action.
            if (Id is int) c.Id = (int)Id;
            if (Parameter is string) c.parameter = (string)Parameter;
            if (Temporary is bool) c.Temporary = (bool)Temporary;
            int at = Before == null || Before is Missing ? items.Count : Math.Max(0, Math.Min(items.Count, Convert.ToInt32(Before) - 1));
            items.Insert(at, c);
            owner.Changed();
            return c;
        }

        internal void Remove(CommandBarControl c) { items.Remove(c); owner.Changed(); }

        public IEnumerator GetEnumerator() { return items.ToArray().GetEnumerator(); }
    }

    public class CommandBarControl
    {
        internal readonly CommandBars owner;
        private string caption = "";
        private bool visible = true;
        internal string parameter = "";

        internal CommandBarControl(CommandBars owner) { this.owner = owner; Enabled = true; TooltipText = ""; Tag = ""; }

        public MsoControlType Type { get; internal set; }
        public int Id { get; internal set; }
        public bool Temporary { get; internal set; }
        public CommandBarControls Parent { get; internal set; }
        public string Caption { get { return caption; } set { caption = value ?? ""; owner.Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; owner.Changed(); } }
        public string Parameter { get { return parameter; } set { parameter = value ?? ""; } }
        public string TooltipText { get; set; }
        public string Tag { get; set; }
        public bool Enabled { get; set; }
        public bool BeginGroup { get; set; }
        public void Delete(object Temporary = null) { Parent.Remove(this); }
        /// <summary>What clicking the control does: a button raises Click.</summary>
        public virtual void Execute() { }
    }

    public class CommandBarPopup : CommandBarControl
    {
        internal CommandBarPopup(CommandBars owner) : base(owner) { Controls = new CommandBarControls(owner, this); }
        public CommandBarControls Controls { get; private set; }
    }

    public class CommandBarButton : CommandBarControl
    {
        internal CommandBarButton(CommandBars owner) : base(owner) { Style = MsoButtonStyle.msoButtonAutomatic; }

        public event _CommandBarButtonEvents_ClickEventHandler Click;
        public MsoButtonStyle Style { get; set; }
        public int FaceId { get; set; }
        public string ShortcutText { get; set; }

        /// <summary>
        /// Only Click handlers run. Unlike Office, there is no OnAction macro or built-in action,
        /// so a CancelDefault set by a handler changes nothing.
        /// </summary>
        public override void Execute()
        {
            bool cancel = false;
            if (Enabled && Click != null) Click(this, ref cancel);
        }
    }
}
