/*
 * A text box that shows the key combination being pressed instead of typed text. While it has
 * focus it listens to a globalKeyboardHook object and keeps one flag per modifier key, set on key
 * down and cleared on key up. On each key down it writes the held modifiers plus the pressed key
 * into Text, then raises KeyHookTextChanged with that text. Its own KeyDown and KeyUp handling is
 * swallowed, so ordinary typing never changes the text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ShortcutMaker
{
    public class KeyHookTextbox : TextBox
    {
        /// <summary>
        /// Created on first focus and null until then, which is why OnLostFocus checks it.
        /// </summary>
        globalKeyboardHook ghk;

        public delegate void KeyHookTextChangedHandler(object sender, string sTxt);
        /// <summary>
        /// Raised after every hooked key down while focused, carrying the new Text.
        /// </summary>
        public event KeyHookTextChangedHandler KeyHookTextChanged;

        protected virtual void OnKeyHookTextChanged(string sTxt)
        {
            if (KeyHookTextChanged != null)
                KeyHookTextChanged(this, sTxt);
        }

        public KeyHookTextbox()
        {
            // Placeholder shown in silver until the first key press replaces the text.
            this.ForeColor = Color.Silver;
            this.Text = "key press here";
        }

        /// <summary>
        /// The hook is created on the first focus gain and reused after; the hooked keys cover
        /// codes 8 to 254, from Back upward, leaving out mouse buttons and Cancel.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (ghk == null)
            {
                ghk = new globalKeyboardHook();

                for (int i = 8; i < 255; i++)
                {
                    ghk.HookedKeys.Add((Keys)i);
                }
            }
            // Subscribed on every focus gain and removed on every loss, so one pair of handlers is
            // attached at a time; without the removal a second focus would run each handler twice
            // per key.
            ghk.KeyDown += new KeyEventHandler(ghk_KeyDown);
            ghk.KeyUp += new KeyEventHandler(ghk_KeyUp);
        }

        /// <summary>
        /// Only the handlers are detached here; the hook object is kept for the next focus gain.
        /// Releases are not seen while unfocused, so no modifier counts as held any more.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            _Shift = _LShift = _RShift = _Ctrl = _LCtrl = _RCtrl = _Alt = _LAlt = _RAlt = _LWin = _RWin = _Apps = false;

            if (ghk != null)
            {
                // Removing a newly created delegate works because delegates compare equal by
                // target and method, so this detaches the ones added in OnGotFocus.
                ghk.KeyDown -= new KeyEventHandler(ghk_KeyDown);
                ghk.KeyUp -= new KeyEventHandler(ghk_KeyUp);
            }
        }

        /// <summary>
        /// Held-state flags, one per modifier key code; generic codes (ShiftKey, ControlKey, Menu)
        /// and left/right codes are tracked separately, each cleared only by a key up of the same
        /// code.
        /// </summary>
        bool _Shift = false;
        bool _LShift = false;
        bool _RShift = false;
        bool _Ctrl = false;
        bool _LCtrl = false;
        bool _RCtrl = false;
        bool _Alt = false;
        bool _LAlt = false;
        bool _RAlt = false;
        bool _LWin = false;
        bool _RWin = false;
        bool _Apps = false;

        /// <summary>
        /// Only clears flags; the text is not rebuilt on release, so it keeps showing the last
        /// combination.
        /// </summary>
        void ghk_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                _Ctrl = false;
            }
            if (e.KeyCode == Keys.LControlKey)
            {
                _LCtrl = false;
            }
            if (e.KeyCode == Keys.RControlKey)
            {
                _RCtrl = false;
            }

            if (e.KeyCode == Keys.Menu)
            {
                _Alt = false;
            }
            if (e.KeyCode == Keys.LMenu)
            {
                _LAlt = false;
            }
            if (e.KeyCode == Keys.RMenu)
            {
                _RAlt = false;
            }

            if (e.KeyCode == Keys.ShiftKey)
            {
                _Shift = false;
            }
            if (e.KeyCode == Keys.LShiftKey)
            {
                _LShift = false;
            }
            if (e.KeyCode == Keys.RShiftKey)
            {
                _RShift = false;
            }

            if (e.KeyCode == Keys.LWin)
            {
                _LWin = false;
            }
            if (e.KeyCode == Keys.RWin)
            {
                _RWin = false;
            }

            if (e.KeyCode == Keys.Apps)
            {
                _Apps = false;
            }
            // Handled is set only while this box has focus.
            if (Focused)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Key downs while another control has focus leave both the flags and the text unchanged.
        /// </summary>
        void ghk_KeyDown(object sender, KeyEventArgs e)
        {
            if (Focused)
            {
                KeyDownEvent(e);
                e.Handled = true;
            }
        }

        private delegate void MyMsgEventHandler(String sValue);

        private void SetMsg(String sMsg)
        {
            this.Text = sMsg;
        }

        /// <summary>
        /// Sets the flag of a pressed modifier, then rebuilds the whole text from all flags, so the
        /// result depends on what is held, not on the order it was pressed.
        /// </summary>
        void KeyDownEvent(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                _Ctrl = true;
            }
            if (e.KeyCode == Keys.LControlKey)
            {
                _LCtrl = true;
            }
            if (e.KeyCode == Keys.RControlKey)
            {
                _RCtrl = true;
            }

            if (e.KeyCode == Keys.Menu)
            {
                _Alt = true;
            }
            if (e.KeyCode == Keys.LMenu)
            {
                _LAlt = true;
            }
            if (e.KeyCode == Keys.RMenu)
            {
                _RAlt = true;
            }

            if (e.KeyCode == Keys.ShiftKey)
            {
                _Shift = true;
            }
            if (e.KeyCode == Keys.LShiftKey)
            {
                _LShift = true;
            }
            if (e.KeyCode == Keys.RShiftKey)
            {
                _RShift = true;
            }

            if (e.KeyCode == Keys.LWin)
            {
                _LWin = true;
            }
            if (e.KeyCode == Keys.RWin)
            {
                _RWin = true;
            }

            if (e.KeyCode == Keys.Apps)
            {
                _Apps = true;
            }

            string sKeys = "";

            // Within each group only one name is written, generic code first, then left, then
            // right; with both ShiftKey and LShiftKey held only "ShiftKey+" appears. Groups follow
            // a fixed order: Shift, Ctrl, Alt, Win, Apps.
            if (_Shift)
            {
                sKeys = Keys.ShiftKey + "+";
            }
            else if (_LShift)
            {
                sKeys = Keys.LShiftKey + "+";
            }
            else if (_RShift)
            {
                sKeys = Keys.RShiftKey + "+";
            }

            if (_Ctrl)
            {
                sKeys += Keys.ControlKey + "+";
            }
            else if (_LCtrl)
            {
                sKeys += Keys.LControlKey + "+";
            }
            else if (_RCtrl)
            {
                sKeys += Keys.RControlKey + "+";
            }

            if (_Alt)
            {
                sKeys += Keys.Menu + "+";
            }
            else if (_LAlt)
            {
                sKeys += Keys.LMenu + "+";
            }
            else if (_RAlt)
            {
                sKeys += Keys.RMenu + "+";
            }

            if (_LWin)
            {
                sKeys += Keys.LWin + "+";
            }
            else if (_RWin)
            {
                sKeys += Keys.RWin + "+";
            }

            if (_Apps)
            {
                sKeys += Keys.Apps + "+";
            }

            // A non-modifier key is appended by its enum name, so holding ControlKey and ShiftKey
            // then pressing K gives "ShiftKey+ControlKey+K"; a modifier alone leaves a trailing
            // plus, as in "Menu+".
            if (e.KeyCode != Keys.ControlKey
                && e.KeyCode != Keys.LControlKey
                && e.KeyCode != Keys.RControlKey
                && e.KeyCode != Keys.Menu
                && e.KeyCode != Keys.LMenu
                && e.KeyCode != Keys.RMenu
                && e.KeyCode != Keys.ShiftKey
                && e.KeyCode != Keys.LShiftKey
                && e.KeyCode != Keys.RShiftKey
                && e.KeyCode != Keys.LWin
                && e.KeyCode != Keys.RWin
                && e.KeyCode != Keys.Apps)
            {
                this.Text = sKeys + e.KeyCode;
            }
            else
            {
                this.Text = sKeys;
            }

            // Raised even when the text is the same as before, such as when the same combination
            // is pressed again.
            OnKeyHookTextChanged(Text);
        }

        /// <summary>
        /// base is not called, so this control's KeyDown event is not raised, and SuppressKeyPress
        /// keeps the character from being typed; the text changes only through the hook.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// The same for key up, so no KeyUp event reaches subscribers of this control.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            e.Handled = true;
            e.SuppressKeyPress = true;
        }
    }
}
