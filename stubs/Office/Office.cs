// Stand-in for Office's command bars (Microsoft.Office.Core), used because Office can't run here.
// The bars live in memory: Excel's built-in Standard bar with its Open button (id 23, which Excel
// disables while a cell is being edited) and the bars, buttons and popups an add-in adds.
namespace Microsoft.Office.Core
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Interop.Excel;

    public enum MsoControlType { msoControlCustom = 0, msoControlButton = 1, msoControlPopup = 10 }

    public enum MsoBarPosition { msoBarLeft = 0, msoBarTop = 1, msoBarRight = 2, msoBarBottom = 3, msoBarFloating = 4, msoBarPopup = 5, msoBarMenuBar = 6 }

    public enum MsoButtonStyle { msoButtonAutomatic = 0, msoButtonIcon = 1, msoButtonCaption = 2, msoButtonIconAndCaption = 3 }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBars : IEnumerable
    {
        private readonly List<CommandBar> bars = new List<CommandBar>();

        internal CommandBars()
        {
            // Only this one built-in bar, with its one Open control, exists here. FindControl for
            // any other built-in Id therefore gives null, where Office would find the control.
            CommandBar standard = Add("Standard", MsoBarPosition.msoBarTop);
            standard.Visible = true;
            standard.Controls.Add(MsoControlType.msoControlButton, 23).Caption = "&Open...";
        }

        public int Count
        {
            get { return bars.Count; }
        }

        /// <summary>By name or by position from 1; an unknown name throws, as in Office.</summary>
        public CommandBar this[object Index]
        {
            get
            {
                return Index is string
                    ? bars.FirstOrDefault(b => b.Name == (string)Index) ?? throw new ArgumentException("Value does not fall within the expected range.")
                    : bars[Convert.ToInt32(Index) - 1];
            }
        }

        /// <summary>A new, hidden bar; a name already in use throws.</summary>
        public CommandBar Add([Optional] object Name, [Optional] object Position, [Optional] object MenuBar, [Optional] object Temporary)
        {
            // MenuBar and Temporary are not used. In Office, a temporary bar is gone once the
            // application closes.
            string name = A1.Given(Name) ? (string)Name : "Custom " + (bars.Count + 1);
            if (bars.Any(b => b.Name == name))
                throw new ArgumentException("Value does not fall within the expected range.");
            var bar = new CommandBar(this, name, A1.Given(Position) ? (MsoBarPosition)Position : MsoBarPosition.msoBarFloating);
            bars.Add(bar);
            return bar;
        }

        /// <summary>The first control on any bar, inside popups too, matching the given criteria.</summary>
        public CommandBarControl FindControl([Optional] object Type, [Optional] object Id, [Optional] object Tag, [Optional] object Visible)
        {
            return bars.Select(b => b.FindControl(Type, Id, Tag, Visible, true)).FirstOrDefault(c => c != null);
        }

        internal void Remove(CommandBar bar)
        {
            bars.Remove(bar);
        }

        public IEnumerator GetEnumerator()
        {
            return bars.GetEnumerator();
        }
    }

    public class CommandBar
    {
        private readonly CommandBars owner;

        internal CommandBar(CommandBars owner, string name, MsoBarPosition position)
        {
            this.owner = owner;
            Name = name;
            Position = position;
            Controls = new CommandBarControls();
        }

        public string Name { get; set; }
        public MsoBarPosition Position { get; set; }
        public int Top { get; set; }
        public int Left { get; set; }
        public int RowIndex { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; } = true;
        public CommandBarControls Controls { get; private set; }

        public void Delete()
        {
            owner.Remove(this);
        }

        public CommandBarControl FindControl([Optional] object Type, [Optional] object Id, [Optional] object Tag, [Optional] object Visible, [Optional] object Recursive)
        {
            return Controls.Find(Type, Id, Tag, Visible, A1.Given(Recursive) && (bool)Recursive);
        }
    }

    public class CommandBarControls : IEnumerable
    {
        private readonly List<CommandBarControl> controls = new List<CommandBarControl>();

        public int Count
        {
            get { return controls.Count; }
        }

        public CommandBarControl this[object Index]
        {
            get { return Index is string ? controls.First(c => c.Caption == (string)Index) : controls[Convert.ToInt32(Index) - 1]; }
        }

        /// <summary>A popup for msoControlPopup, else a button; Before is a position from 1.</summary>
        public CommandBarControl Add([Optional] object Type, [Optional] object Id, [Optional] object Parameter, [Optional] object Before, [Optional] object Temporary)
        {
            var type = A1.Given(Type) ? (MsoControlType)Type : MsoControlType.msoControlButton;
            CommandBarControl control = type == MsoControlType.msoControlPopup ? new CommandBarPopup() : (CommandBarControl)new CommandBarButton();
            control.owner = this;
            control.Type = type;
            // Only the Id is stored, so a built-in Id brings no caption, icon or action with it.
            // Office copies all of these from the built-in control.
            control.Id = A1.Given(Id) ? Convert.ToInt32(Id) : 1;
            controls.Insert(A1.Given(Before) ? Convert.ToInt32(Before) - 1 : controls.Count, control);
            return control;
        }

        internal void Remove(CommandBarControl control)
        {
            controls.Remove(control);
        }

        internal CommandBarControl Find(object type, object id, object tag, object visible, bool recursive)
        {
            foreach (CommandBarControl control in controls)
            {
                if ((!A1.Given(type) || (int)control.Type == Convert.ToInt32(type))
                    && (!A1.Given(id) || control.Id == Convert.ToInt32(id))
                    && (!A1.Given(tag) || control.Tag == (string)tag)
                    && (!A1.Given(visible) || !(bool)visible || control.Visible))
                    return control;
                var popup = control as CommandBarPopup;
                var found = recursive && popup != null ? popup.Controls.Find(type, id, tag, visible, true) : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return controls.GetEnumerator();
        }
    }

    public class CommandBarControl
    {
        internal CommandBarControls owner;

        public MsoControlType Type { get; internal set; }
        public int Id { get; internal set; }
        public string Caption { get; set; } = "";
        public string Tag { get; set; } = "";
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;

        public void Delete([Optional] object Temporary)
        {
            owner.Remove(this);
        }

        /// <summary>Does what a click does.</summary>
        public virtual void Execute()
        {
        }
    }

    public class CommandBarButton : CommandBarControl
    {
        public MsoButtonStyle Style { get; set; }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        public override void Execute()
        {
            // Only the Click handlers run here; CancelDefault is never read afterwards. A built-in
            // control's own command never runs, unlike in Office.
            bool cancelDefault = false;
            if (Enabled && Click != null)
                Click(this, ref cancelDefault);
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarControls Controls { get; } = new CommandBarControls();
    }
}
