using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;

using System.Linq;

namespace ShortcutMaker
{
    /// <summary>
    /// Polls the foreground window every 100 ms to choose the active shortcut set, and hooks all
    /// keys to rewrite the matching combinations.
    /// </summary>
    public class ThProcessCheck
    {
        #region API Define
        [DllImport("user32", EntryPoint = "GetWindowThreadProcessId")]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);
        #endregion
                #region Define
        /// <summary>
        /// 전경윈도우 변경됐을 때 실행할 함수의 Delegate
        /// </summary>
        /// <param name="ActiveProcess"></param>
        public delegate void ChangedActiveProcessHandler(Process ActiveProcess, String ProcessName );
        #endregion

        #region Event
        public event ChangedActiveProcessHandler ChangedActiveProcess;

        /// <summary>
        /// 전경 윈도우가 변경됐을 때.. (Form Focus)
        /// </summary>
        /// <param name="ActiveProcess"></param>
        protected virtual void OnChangedActiveProcess(Process ActiveProcess, String ProcessName)
        {
            // Event
            if ( ChangedActiveProcess != null && curProcessName != ProcessName )
            {
                // Called just before curProcessName is updated, so the comparison with ProcessName
                // above sees the old name.
                ChangedActiveProcess(ActiveProcess, ProcessName);   // 이벤트 Invoke
            }
        }
        #endregion

        #region Variable
        /// <summary>
        /// "Global" is both the config key for the fallback shortcut set and the state used when no
        /// configured process is in front.
        /// </summary>
        private String curProcessName = "Global";
        private String myProcessName = Process.GetCurrentProcess().ProcessName;

        private System.Threading.Timer timer;

        // hook keyboard
        private globalKeyboardHook gkh = new globalKeyboardHook();
        private ShortcutData curShortcut = new ShortcutData();
        private Dictionary<Keys, bool> pushedOptionKey = new Dictionary<Keys, bool>();
        /// <summary>
        /// Keys whose presses are held back until release; here only the Windows keys.
        /// </summary>
        private List<Keys> blockKeys = new List<Keys>();

        /// <summary>
        /// Input keys of the last fired shortcut. Their key-ups are swallowed so the target
        /// application never sees a lone release.
        /// </summary>
        private List<Keys> lastShortcutInput = new List<Keys>();
        private List<Keys> lastShortcutOutput = new List<Keys>();

        private bool bRun = false;  // run flag
        private bool bHold = false; // hold flag

        /// <summary>
        /// Key-downs withheld so far. On key-up they are replayed as a full press, or dropped if a
        /// shortcut fires first.
        /// </summary>
        private List<Keys> blockedKeys = new List<Keys>();
        #endregion        
        
        /// <summary>
        /// 생성자...
        /// </summary>
        public ThProcessCheck()
        {
            try
            {
                // If the config has no "Global" entry, the empty ShortcutData built above stays in
                // use.
                curShortcut = Program.cfg.shortcuts["Global"];
            }
            catch (Exception ex)
            {
                Console.WriteLine("[ThProcessCheck]" + ex.Message);
            }

            // Timer callbacks run on pool threads and can overlap. The bRun flag, tested and set
            // under the lock, guards against re-entry.
            timer = new System.Threading.Timer(ProcessCheck, null, TimeSpan.FromMilliseconds(100), TimeSpan.FromMilliseconds(100));

            // Option Key 설정
            pushedOptionKey.Add(Keys.Control, false);
            pushedOptionKey.Add(Keys.ControlKey, false);
            pushedOptionKey.Add(Keys.LControlKey, false);
            pushedOptionKey.Add(Keys.RControlKey, false);
            pushedOptionKey.Add(Keys.Alt, false);
            pushedOptionKey.Add(Keys.Menu, false);
            pushedOptionKey.Add(Keys.LMenu, false);
            pushedOptionKey.Add(Keys.RMenu, false);
            pushedOptionKey.Add(Keys.Shift, false);
            pushedOptionKey.Add(Keys.ShiftKey, false);
            pushedOptionKey.Add(Keys.LShiftKey, false);
            pushedOptionKey.Add(Keys.RShiftKey, false);
            pushedOptionKey.Add(Keys.LWin, false);
            pushedOptionKey.Add(Keys.RWin, false);
            // Both generic modifier codes and side-specific key codes are tracked, because the
            // hook reports LControlKey and similar codes.
            pushedOptionKey.Add(Keys.Apps, false);

            blockKeys.Add(Keys.LWin);
            blockKeys.Add(Keys.RWin);

            // Virtual-key codes 8 through 254 are hooked, which covers the whole keyboard range
            // except the mouse buttons below 8.
            for (int i = 8; i < 255; i++)
                gkh.HookedKeys.Add((Keys)i);
            gkh.KeyDown += new KeyEventHandler(gkh_KeyDown);
            gkh.KeyUp += new KeyEventHandler(gkh_KeyUp);
        }

        public bool IsRunProcessCheck()
        {
            return bRun;
        }

        public void HoldProcessCheck( bool hold )
        {
            bHold = hold;
        }
        
        /// <summary>
        /// 프로세스 검사
        /// </summary>
        /// <param name="state"></param>
        private void ProcessCheck(object state)
        {
            // bHold lets the UI pause detection, for example while the config is being edited.
            lock (this)
            {
                if (bRun || bHold)
                    return;

                bRun = true;
            }

            try
            {
                uint iPID = 0;
                IntPtr iHwnd = IOHooking.GetForegroundWindow();
                GetWindowThreadProcessId(iHwnd, out iPID);
                // While this program itself is in front, the key handlers see myProcessName and
                // pass every key through untouched.
                if (iPID == Process.GetCurrentProcess().Id )
                {
                    curProcessName = myProcessName;
                    bRun = false;
                    return;
                }

                bool findTargetProcess = false ;
                // The keys are copied to an array so that edits to the config during the loop do
                // not break the enumeration.
                String[] strProcRefKeys = Program.cfg.shortcuts.Keys.ToArray();
                foreach (String processName in strProcRefKeys)
                {
                    if ( processName == "Global" )
                        continue;
                    Process[] proc = Process.GetProcessesByName(processName);
                    if (proc != null && proc.Length > 0 )
                    {                       
                        // The foreground window is read again, so iPID reflects the window at the
                        // time the comparison is made.
                        GetWindowThreadProcessId(IOHooking.GetForegroundWindow(), out iPID);                        
                        for (int i = 0, len = proc.Length; i < len; i++)
                        {
                            if (iPID == proc[i].Id )
                            {
                                if (curProcessName != proc[i].ProcessName)
                                {
                                    lock (this)
                                    {                                        
                                        // The lock pairs with the Clone in RunMatchShortcut, so a
                                        // key press never reads a set that is being swapped.
                                        curShortcut = Program.cfg.shortcuts[processName];
                                    }
                                    OnChangedActiveProcess(proc[i], proc[i].ProcessName);
                                    curProcessName = proc[i].ProcessName;
                                }
                                findTargetProcess = true;
                                break;
                            }
                        }
                        if (findTargetProcess)
                            break;
                    }
                }

                // Falling back to Global raises ChangedActiveProcess too.
                if (!findTargetProcess && curProcessName != "Global")
                {
                    OnChangedActiveProcess(null, "Global");
                    curProcessName = "Global";
                    lock (this)
                    {
                        // Without a "Global" entry no shortcut applies.
                        if (!Program.cfg.shortcuts.TryGetValue(curProcessName, out curShortcut))
                            curShortcut = new ShortcutData();
                    }
                }
            }
            catch (Exception)
            {
            }

            bRun = false;
        }

        /// <summary>
        /// convert shortcut string to Keys[]
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private Keys[] GetKeyValues(String str)
        {
            // Empty pieces are skipped. An unknown key name makes Enum.Parse throw, and
            // RunMatchShortcut skips that entry.
            String[] strKeysOrg = str.Split('+');
            int length = strKeysOrg.Length;
            List<Keys> keys = new List<Keys>();
            for (int i = 0; i < length; i++)
            {                
                if (strKeysOrg[i] != "")
                    keys.Add((Keys)Enum.Parse(typeof(Keys), strKeysOrg[i]));
            }
            return keys.ToArray();
        }

        /// <summary>
        /// 이벤트 제거
        /// </summary>
        private void ClearKeyEvent()
        {
            // The handlers are detached while keys are injected, so the injected events are not
            // rewritten again. Removal works because delegates to the same method compare equal.
            gkh.KeyDown -= new KeyEventHandler(gkh_KeyDown);
            gkh.KeyUp -= new KeyEventHandler(gkh_KeyUp);
        }

        /// <summary>
        /// 이벤트 추가
        /// </summary>
        private void AddKeyEvent()
        {
            gkh.KeyDown += new KeyEventHandler(gkh_KeyDown);
            gkh.KeyUp += new KeyEventHandler(gkh_KeyUp);
        }

        /// <summary>
        /// Option Key (Shift,Ctrl,Alt..)가 눌럿는지 체크..
        /// </summary>
        /// <returns></returns>
        private int GetPushedOptionKeyCount()
        {
            int count = 0;
            foreach (Keys opKey in pushedOptionKey.Keys)
            {
                if (pushedOptionKey[opKey])      // true
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Shortcut 단축키 체크 후 실행
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private Boolean RunMatchShortcut(KeyEventArgs e)
        {
            ShortcutData shortcut;
            lock( this )
            {
                shortcut = curShortcut.Clone();
            }
            // Each entry has the form "Input=Output". An entry that lacks the '=' or names an
            // unknown key is skipped, so the later entries are still matched.
            for (int i = 0; i < shortcut.data.Count; i++)
            {
                String[] value = shortcut.data[i].Split('=');

                Keys[] input, output;
                try
                {
                    input = GetKeyValues(value[0]);     // Input
                    output = GetKeyValues(value[1]);    // Output
                }
                catch (Exception)
                {
                    continue;
                }

                int count = input.Length;

                Boolean bPushed = false;
                int numberOfPushedOption = 0;
                // A match needs every modifier in the input to be held, and the pressed key to be
                // the input's one non-modifier key. The total number of held modifiers must also
                // equal the number the input lists. For example, Ctrl+Shift+K does not match the
                // entry "LControlKey+K".
                for (int j = 0; j < count; j++)
                {
                    if (pushedOptionKey.ContainsKey(input[j]))
                    {
                        if (!pushedOptionKey[input[j]])
                        {
                            bPushed = false;
                            break;
                        }
                        else
                        {
                            numberOfPushedOption++;
                        }
                    }
                    else if (input[j] == e.KeyCode)
                    {
                        int numberOfOption = 0;
                        foreach (Keys opKey in pushedOptionKey.Keys)
                        {
                            if (pushedOptionKey[opKey])      // true
                                numberOfOption++;
                        }
                        // This count covers only the modifiers checked so far. The non-modifier
                        // key should therefore come after the modifiers in the entry string.
                        if (numberOfOption == numberOfPushedOption)
                            bPushed = true;
                    }
                }

                if (bPushed)       // shortcut이 눌렷다면..
                {                    
                    
                    lastShortcutInput.Clear();
                    for (int j = 0; j < count; j++)
                    {
                        int key = (int)input[j];
                        // Flag values such as Keys.Control (0x20000) are dropped, because only
                        // real virtual-key codes can be remembered for key-up suppression.
                        if (key >= 0 && key < 256)
                        {
                            lastShortcutInput.Add(input[j]);     // add shortcut input key
                        }
                    }

                    lastShortcutOutput.Clear();
                    lastShortcutOutput.AddRange(output);

                    // Transform to Shortcut
                    RunShortcut();

                    if (Program.cfg.bShowKeypress)
                    {
                        OnShortcutEvent(output);
                    }
                    // The original key-down is swallowed so the application sees only the
                    // replacement.
                    e.Handled = true;
                    return true;
                }
            }
            return false;
        }



        private void gkh_KeyDown(object sender, KeyEventArgs e)
        {            
            try
            {
                if (curProcessName == myProcessName)
                    return;

                // The count is taken before the current key is recorded. A modifier pressed on its
                // own therefore never triggers matching for itself.
                int numberOfOptionKey = GetPushedOptionKeyCount();
                if (pushedOptionKey.ContainsKey(e.KeyCode))     // Option Key?
                {
                    pushedOptionKey[e.KeyCode] = true;     // push Optional Key
                }
                Boolean matchedShortcut = false;

                if (numberOfOptionKey > 0)
                {
                    matchedShortcut = RunMatchShortcut(e);
                }

                if (!matchedShortcut)
                {
                    // Once a key is being withheld, every further key-down is withheld too, until
                    // a key-up replays them.
                    if (blockedKeys.Count > 0)
                    {
                        if (!blockedKeys.Contains(e.KeyCode))
                            blockedKeys.Add(e.KeyCode);
                        e.Handled = true;
                    }
                    else if (blockKeys.Contains(e.KeyCode))
                    {
                        if (!blockedKeys.Contains(e.KeyCode))
                            blockedKeys.Add(e.KeyCode);

                        e.Handled = true;
                    }
                }
                else
                {
                    // A shortcut that fires drops withheld keys such as Win without replaying
                    // them.
                    blockedKeys.Clear();
                }                
            }
            catch (Exception)
            {
            }            
        }
        
        private void gkh_KeyUp(object sender, KeyEventArgs e)
        {            
            try
            {
                if (curProcessName == myProcessName)
                    return;
                
                if (pushedOptionKey.ContainsKey(e.KeyCode))     // Option Key?
                {
                    pushedOptionKey[e.KeyCode] = false;     // pop Optional Key
                }
                // While a shortcut's input keys are being released, withheld keys are not
                // replayed.
                if (lastShortcutInput.Count > 0)
                {
                    if (lastShortcutInput.Contains(e.KeyCode))
                    {                        
                        lastShortcutInput.Remove(e.KeyCode);

                        e.Handled = true;
                    }
                }
                else if (blockedKeys.Count > 0)
                {
                    ClearKeyEvent();
                    // All withheld keys go down in order and then all come up, so a held Win plus
                    // a letter is replayed as that combination.
                    for (int i = 0; i < blockedKeys.Count; i++)
                        IOHooking.PressKeyDown((byte)blockedKeys[i]);
                    for (int i = 0; i < blockedKeys.Count; i++)
                        IOHooking.PressKeyUp((byte)blockedKeys[i]);
                    blockedKeys.Clear();
                    AddKeyEvent();
                    e.Handled = true;
                }
            }
            catch (Exception)
            {
            }            
        }       

        /// <summary>
        /// 단축키 실행
        /// </summary>
        private void RunShortcut()
        {
            ClearKeyEvent();

            // Held modifiers in the input are released first, so they do not combine with the
            // output. Win keys are skipped.
            for (int l = 0; l < lastShortcutInput.Count; l++)
            {
                // option key==shift,ctrl,..
                if (pushedOptionKey.Keys.Contains(lastShortcutInput[l]) && !blockKeys.Contains(lastShortcutInput[l]))
                    IOHooking.PressKeyUp((byte)lastShortcutInput[l]);//실행하면서 풀어지는것을 방지 
            }

            // keydown
            int keyCode = 0;
            for (int j = 0; j < lastShortcutOutput.Count; j++)
            {
                // key
                keyCode = (int)lastShortcutOutput[j];
                // Real key codes are sent as they are. The modifier flag bits are mapped to the
                // left-hand virtual keys.
                if (keyCode >= 0 && keyCode < 256)      
                {
                    IOHooking.PressKeyDown((byte)lastShortcutOutput[j]);
                }
                // option
                else
                {
                    switch (keyCode)
                    {
                        case (int)Keys.Control:
                            IOHooking.PressKeyDown((byte)Keys.LControlKey);
                            break;
                        case (int)Keys.Shift:
                            IOHooking.PressKeyDown((byte)Keys.LShiftKey);
                            break;
                        case (int)Keys.Alt:
                            IOHooking.PressKeyDown((byte)Keys.LMenu);
                            break;
                    }                                        
                }
            }
            // keyup                
            for (int j = 0; j < lastShortcutOutput.Count; j++)
            {
                // key
                keyCode = (int)lastShortcutOutput[j];
                if (keyCode >= 0 && keyCode < 256)
                {
                    IOHooking.PressKeyUp((byte)lastShortcutOutput[j]);
                }
                // option
                else
                {
                    switch (keyCode)
                    {                      
                        case (int)Keys.Control:
                            IOHooking.PressKeyUp((byte)Keys.LControlKey);
                            break;
                        case (int)Keys.Shift:
                            IOHooking.PressKeyUp((byte)Keys.LShiftKey);
                            break;
                        case (int)Keys.Alt:
                            IOHooking.PressKeyUp((byte)Keys.LMenu);
                            break;
                    }                    
                }                
            }
            AddKeyEvent();
        }
        
        #region Delegate KeyEventHandle
        public delegate void ShortcutEventHandler(Keys[] shortcutKeys);
        #endregion
        #region KeyEventHandle
        public event ShortcutEventHandler ShortcutEvent;
        /// <summary>
        /// Keypress가 발생했을때..
        /// </summary>
        /// <param name="shortcutKeys"></param>
        protected virtual void OnShortcutEvent(Keys[] shortcutKeys)
        {
            if (ShortcutEvent != null)
            {
                int length = shortcutKeys.Length;
                Keys[] keys = new Keys[length];
                // Subscribers get a copy, so changing it does not affect the caller's array.
                Array.Copy(shortcutKeys, keys, length );
                ShortcutEvent(keys);
            }
        }       
        #endregion
    }    
}
