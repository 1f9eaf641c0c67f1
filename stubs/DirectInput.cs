// Stand-in for Managed DirectX 1.1 DirectInput (Microsoft.DirectX.DirectInput), written from the engine's calls,
// not the real library. Buttons and keys come from the real window: SetCooperativeLevel hooks MouseDown/MouseUp
// and KeyDown/KeyUp on the control it is given. A press is latched until the next read, so a click whose down
// and up arrive in one Application.DoEvents still reads as down once.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectInput
{
    // Values are the DirectInput scan codes.
    public enum Key { Escape = 0x01, Z = 0x2C, X = 0x2D, C = 0x2E, UpArrow = 0xC8, LeftArrow = 0xCB, RightArrow = 0xCD, DownArrow = 0xD0 }

    [Flags]
    public enum CooperativeLevelFlags { NonExclusive = 0x2, Foreground = 0x4, Background = 0x8 }

    public static class SystemGuid
    {
        public static readonly Guid Mouse = new Guid("6F1D2B60-D5A0-11CF-BFC7-444553540000");
        public static readonly Guid Keyboard = new Guid("6F1D2B61-D5A0-11CF-BFC7-444553540000");
    }

    public class InputException : DirectXException
    {
        public InputException() { }
        public InputException(string message) : base(message) { }
    }

    // Buttons: [0] left, [1] right, [2] middle; non-zero means down.
    public struct MouseState
    {
        private byte[] buttons;

        internal MouseState(byte[] buttons)
        {
            this.buttons = buttons;
        }

        public byte[] GetMouseButtons() => buttons == null ? new byte[8] : (byte[])buttons.Clone();
    }

    public class Device : IDisposable
    {
        private readonly bool isMouse;
        private readonly bool[] buttonsHeld = new bool[8];
        private readonly bool[] buttonsLatched = new bool[8];
        private readonly List<Key> keysHeld = new List<Key>();
        private readonly List<Key> keysLatched = new List<Key>();
        private Control window;

        public Device(Guid deviceGuid)
        {
            // Only the mouse and keyboard GUIDs are accepted here, whereas DirectInput also
            // creates devices for other attached input hardware such as game controllers.
            if (deviceGuid != SystemGuid.Mouse && deviceGuid != SystemGuid.Keyboard)
                throw new InputException("Only the system mouse and keyboard are available.");
            isMouse = deviceGuid == SystemGuid.Mouse;
        }

        public void SetCooperativeLevel(Control control, CooperativeLevelFlags flags)
        {
            Unhook();
            window = control;
            if (window == null)
                return;
            Form form = window as Form;
            if (isMouse)
            {
                window.MouseDown += OnMouseDown;
                window.MouseUp += OnMouseUp;
            }
            else
            {
                if (form != null)
                    form.KeyPreview = true;
                window.KeyDown += OnKeyDown;
                window.KeyUp += OnKeyUp;
            }
            if (form != null)
                form.Deactivate += OnDeactivate;
        }

        /// <summary>
        /// Both methods are empty here. In DirectInput, a device must be acquired before its state
        /// can be read, and Poll refreshes polled devices. Here neither call is needed or can fail.
        /// </summary>
        public void Acquire() { }
        public void Poll() { }

        // Reading clears the latch: a press already released reads as down this once.
        public MouseState CurrentMouseState
        {
            // DirectInput's mouse state also carries X, Y and Z axis movement, but the state built
            // here holds buttons only.
            get
            {
                byte[] state = new byte[8];
                for (int i = 0; i < state.Length; i++)
                {
                    state[i] = (byte)(buttonsHeld[i] || buttonsLatched[i] ? 0x80 : 0);
                    buttonsLatched[i] = false;
                }
                return new MouseState(state);
            }
        }

        public Key[] GetPressedKeys()
        {
            List<Key> pressed = new List<Key>(keysHeld);
            foreach (Key key in keysLatched)
            {
                if (!pressed.Contains(key))
                    pressed.Add(key);
            }
            keysLatched.Clear();
            return pressed.ToArray();
        }

        public void Dispose() => Unhook();

        private void Unhook()
        {
            if (window == null)
                return;
            window.MouseDown -= OnMouseDown;
            window.MouseUp -= OnMouseUp;
            window.KeyDown -= OnKeyDown;
            window.KeyUp -= OnKeyUp;
            Form form = window as Form;
            if (form != null)
                form.Deactivate -= OnDeactivate;
            window = null;
        }

        private static int ButtonIndex(MouseButtons b) => b == MouseButtons.Left ? 0 : b == MouseButtons.Right ? 1 : b == MouseButtons.Middle ? 2 : -1;

        private static Key? ToKey(Keys keyCode)
        {
            switch (keyCode)
            {
                case Keys.Escape: return Key.Escape;
                case Keys.Up: return Key.UpArrow;
                case Keys.Down: return Key.DownArrow;
                case Keys.Left: return Key.LeftArrow;
                case Keys.Right: return Key.RightArrow;
                case Keys.Z: return Key.Z;
                case Keys.X: return Key.X;
                case Keys.C: return Key.C;
                default: return null;
            }
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            int i = ButtonIndex(e.Button);
            if (i < 0)
                return;
            buttonsHeld[i] = true;
            buttonsLatched[i] = true;
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            int i = ButtonIndex(e.Button);
            if (i >= 0)
                buttonsHeld[i] = false;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            Key? key = ToKey(e.KeyCode);
            if (key == null)
                return;
            if (!keysHeld.Contains(key.Value))
                keysHeld.Add(key.Value);
            if (!keysLatched.Contains(key.Value))
                keysLatched.Add(key.Value);
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            Key? key = ToKey(e.KeyCode);
            if (key != null)
                keysHeld.Remove(key.Value);
        }

        // Releases that happen while the window is inactive never arrive; latched presses are kept.
        private void OnDeactivate(object sender, EventArgs e)
        {
            Array.Clear(buttonsHeld, 0, buttonsHeld.Length);
            keysHeld.Clear();
        }
    }
}
