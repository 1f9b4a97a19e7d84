/*
 * Reads player input from either keyboard/mouse or a gamepad, one device at a time as chosen by
 * the useJoystick flag. Keyboard bindings start from defaults set in the static constructor, can
 * be overridden per action and are stored in PlayerPrefs; gamepad bindings come from a JSON file
 * read by Load. Init starts an update loop that flips useJoystick when a press comes from the
 * other device and raises USE_JOYSTICK. Keyboard queries then return false in joystick mode, and
 * joystick queries return false or zero in keyboard mode. Axis queries keep latches so analog
 * sticks can be read as press and release edges.
 */
using System.Collections.Generic;
using System.IO;
using fastJSON;
using TalteRel.common;
using TalteRel.unityEngine;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.transit;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.manager.inputManager
{

    /// <summary>
    /// One gamepad binding from a gamepad.cfg entry; axis tells whether ctrl names an input axis or
    /// a button/key name.
    /// </summary>
    public class InputManagerJoystickData
    {
        public bool axis;
        public string control;

        public InputManagerJoystickData(RawNode node)
        {
            axis = node.GetBool("axis");
            control = node.GetString("ctrl");
        }
    }

    public static class InputManager
    {
        public const string UP = "up";
        public const string DOWN = "down";
        public const string LEFT = "left";
        public const string RIGHT = "right";
        public const string ATTACK = "attack";
        public const string USE = "use";
        public const string SKILL_1 = "skill 1";
        public const string SKILL_2 = "skill 2";

        public const string PREV_WEAPON = "prev weapon";
        public const string NEXT_WEAPON = "next weapon";
        public const string NEXT_MASK = "next mask";

        public const string MASK1 = "mask1";
        public const string MASK2 = "mask2";
        public const string MASK3 = "mask3";
        public const string MASK4 = "mask4";
        public const string MASK5 = "mask5";

        public const string WEAPONS_MENU = "weapons menu";
        public const string INVENTORY = "inventory";
        public const string MAP = "map";

        public const string MOVE_HORIZONTAL = "move_horizontal";
        public const string MOVE_VERTICAL = "move_vertical";
        public const string AIM_HORIZONTAL = "aim_horizontal";
        public const string AIM_VERTICAL = "aim_vertical";

        public const string CANCEL = "cancel";
        public const string CANCEL1 = "cancel1";

        /// <summary>
        /// Latches for GetAxisPressDown and GetAxisPressUp, keyed by axis name with the + or -
        /// prefix from GetAxisName, so each direction of an axis has its own state.
        /// </summary>
        public static Dictionary<string, bool> axisPressDown = new Dictionary<string, bool>();
        public static Dictionary<string, bool> axisPressUp = new Dictionary<string, bool>();

        /// <summary>
        /// Last aim direction strong enough to count, set by UseAimAxis; it starts pointing down.
        /// </summary>
        public static Vector2 lastLookVector = Vector2.down;

        public static bool useJoystick { get; set; }

        /// <summary>
        /// True only when the latest UseAimAxis call updated lastLookVector.
        /// </summary>
        public static bool changeLookVector { get; set; }

        /// <summary>
        /// Reads a gamepad action by name. Axis bindings go through the threshold helpers and other
        /// bindings through the string key checks, with state choosing held (sGET), pressed (sDOWN)
        /// or released (any other value). The name must exist in the loaded gamepad map, because
        /// the dictionary indexer throws otherwise. The sign of the thresholds picks the axis
        /// direction; for example, highTriggerValue -0.8 asks for the stick pushed to the negative
        /// side.
        /// </summary>
        public static bool CheckJoystickControl(string name, int state = sDOWN, float highTriggerValue = 0.8f, float lowTriggerLevel = 0.2f, float limitValue = 0.2f)
        {
            InputManagerJoystickData control = joystickControls[name];
            if (control.axis)
            {

                if (state == InputManager.sGET)
                {
                    return GetAxisPress(control.control, highTriggerValue);
                }
                else if (state == InputManager.sDOWN)
                {
                    return GetAxisPressDown(control.control, highTriggerValue, lowTriggerLevel);
                }
                else
                {
                    return GetAxisPressUp(control.control, limitValue);
                }

            }
            else
            {
                if (state == InputManager.sGET)
                {
                    return GetKey(control.control);
                }
                else if (state == InputManager.sDOWN)
                {
                    return GetKeyDown(control.control);
                }
                else
                {
                    return GetKeyUp(control.control);
                }
            }
        }

        /// <summary>
        /// User overrides of keyboard bindings; GetKeySettings falls back to defaultControls for
        /// actions missing here.
        /// </summary>
        private static readonly Dictionary<string, KeySettings> controls = new Dictionary<string, KeySettings>();
        private static readonly Dictionary<string, KeySettings> defaultControls = new Dictionary<string, KeySettings>();
        /// <summary>
        /// Gamepad bindings by action name, filled only by Load.
        /// </summary>
        private static readonly Dictionary<string, InputManagerJoystickData> joystickControls = new Dictionary<string, InputManagerJoystickData>();

        private static LoopTransit loopTransit;

        /// <summary>
        /// Default keyboard/mouse bindings. The weapon switch actions have no key code and use the
        /// scroll wheel axis, with the sign giving the direction. Only actions listed here can be
        /// looked up through GetKeySettings, loaded from PlayerPrefs or listed by GetAllKeys.
        /// </summary>
        static InputManager()
        {
            //keyboard
            defaultControls.Add(UP, new KeySettings(KeyCode.W));
            defaultControls.Add(DOWN, new KeySettings(KeyCode.S));
            defaultControls.Add(LEFT, new KeySettings(KeyCode.A));
            defaultControls.Add(RIGHT, new KeySettings(KeyCode.D));
            defaultControls.Add(ATTACK, new KeySettings(KeyCode.Mouse0));
            defaultControls.Add(USE, new KeySettings(KeyCode.E));
            defaultControls.Add(SKILL_1, new KeySettings(KeyCode.Mouse1));
            defaultControls.Add(SKILL_2, new KeySettings(KeyCode.Space));

            defaultControls.Add(PREV_WEAPON, new KeySettings(KeyCode.None, "Mouse ScrollWheel", -1));
            defaultControls.Add(NEXT_WEAPON, new KeySettings(KeyCode.None, "Mouse ScrollWheel", 1));

            defaultControls.Add(WEAPONS_MENU, new KeySettings(KeyCode.LeftControl));
            defaultControls.Add(INVENTORY, new KeySettings(KeyCode.I));
            defaultControls.Add(MAP, new KeySettings(KeyCode.Tab));
            defaultControls.Add(NEXT_MASK, new KeySettings(KeyCode.Q));

            defaultControls.Add(MASK1, new KeySettings(KeyCode.Alpha1));
            defaultControls.Add(MASK2, new KeySettings(KeyCode.Alpha2));
            defaultControls.Add(MASK3, new KeySettings(KeyCode.Alpha3));
            defaultControls.Add(MASK4, new KeySettings(KeyCode.Alpha4));
            defaultControls.Add(MASK5, new KeySettings(KeyCode.Alpha5));

        }

        public static void Init()
        {
            loopTransit = new LoopTransit();
            loopTransit.LoopOn(
                Loops.UPDATE,
                delegate ()
                {
                    // Device detection runs only on frames with a new press. A press that typed no
                    // character is a gamepad button or a non-text key; only joystick buttons 0 to
                    // 9 are checked. So a mouse click switches to keyboard mode and a gamepad
                    // button switches to gamepad mode.
                    if (Input.anyKeyDown)
                    {
                        if (string.IsNullOrEmpty(Input.inputString))
                        {
                            bool foundJoystick = false;
                            for (int i = 0; i < 10; i++)
                            {
                                if (Input.GetKeyDown("joystick button " + i))
                                {
                                    foundJoystick = true;
                                    break;
                                }
                            }
                            // The flag change and event are deferred through SyncHelper to the
                            // update loop, and they are queued only when the mode actually
                            // changes.
                            if (!foundJoystick && useJoystick)
                                SyncHelper.Add(delegate ()
                                {
                                    useJoystick = false;
                                    GEvent.Call(GEventCaterories.USE_JOYSTICK, false);
                                }, Loops.UPDATE);

                            if (foundJoystick && !useJoystick)
                                SyncHelper.Add(delegate ()
                                {
                                    useJoystick = true;
                                    GEvent.Call(GEventCaterories.USE_JOYSTICK, true);
                                }, Loops.UPDATE);

                        }
                        else
                        {
                            // A press that produced text always means keyboard.
                            if (useJoystick)
                                SyncHelper.Add(delegate ()
                                {
                                    useJoystick = false;
                                    GEvent.Call(GEventCaterories.USE_JOYSTICK, false);
                                }, Loops.UPDATE);

                        }
                    }
                }
            );
        }

        /// <summary>
        /// Stops the detection loop started by Init, after which Init can be called again.
        /// </summary>
        public static void Clear()
        {
            if (loopTransit != null)
                loopTransit.Drop();
            loopTransit = null;
        }


        /// <summary>
        /// Aim vector from the aim axes, with a 0.1 dead zone per axis and the vertical axis
        /// inverted. Example: x 0.6 and y -0.4 give (0.6, 0.4) with magnitude about 0.72. That is
        /// over 0.5, so when a currentDirection is passed, lastLookVector becomes that vector and
        /// changeLookVector is set. In keyboard mode it returns zero without touching
        /// changeLookVector.
        /// </summary>
        public static Vector2 UseAimAxis(Vector2? currentDirection = null)
        {
            if (!useJoystick)
                return Vector2.zero;

            changeLookVector = false;
            Vector2 result = Vector2.zero;
            float x = Input.GetAxis(joystickControls[AIM_HORIZONTAL].control);
            float y = Input.GetAxis(joystickControls[AIM_VERTICAL].control);
            if (x < -0.1f || x > 0.1f)
                result += Vector2.right * x;
            if (y < -0.1f || y > 0.1f)
                result += Vector2.down * y;

            if (result.magnitude > 0.5f && currentDirection != null)
            {
                changeLookVector = true;
                lastLookVector = result;
            }
            return result;

        }

        /// <summary>
        /// Builds the latch key: sign 0.8 gives "+Name", -0.8 gives "-Name" and 0 gives the bare
        /// name.
        /// </summary>
        static string GetAxisName(string axisName, float sign)
        {
            if (sign > 0)
                return "+" + axisName;
            else if (sign < 0)
                return "-" + axisName;
            else
                return axisName;
        }

        /// <summary>
        /// Level check: true while the axis is at or past the threshold in the threshold's
        /// direction. For example, -0.8 is met by -0.9 but not by -0.5.
        /// </summary>
        public static bool GetAxisPress(string axisName, float highTriggerValue)
        {
            if (!useJoystick)
                return false;

            float axis = Input.GetAxis(axisName);
            bool result = false;

            if (highTriggerValue < 0f)
            {
                if (axis <= highTriggerValue)
                {
                    result = true;
                }

            }
            else
            {
                if (axis >= highTriggerValue)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Edge check with hysteresis: it fires once when the axis crosses highTriggerValue and
        /// rearms only after the axis comes back past lowTriggerLevel. With 0.8 and 0.2, readings
        /// 0.9, 0.5, 0.1, 0.85 give true, false, false, true. For a negative threshold the rearm
        /// test is axis &gt;= lowTriggerLevel, so with the default 0.2 the stick must pass 0.2 on
        /// the positive side.
        /// </summary>
        public static bool GetAxisPressDown(string axisName, float highTriggerValue, float lowTriggerLevel)
        {
            if (!useJoystick)
                return false;

            string axisNameExt = GetAxisName(axisName, highTriggerValue);
            if (!axisPressDown.ContainsKey(axisNameExt))
                axisPressDown[axisNameExt] = false;


            float axis = Input.GetAxis(axisName);
            bool result = false;

            if (highTriggerValue < 0f)
            {
                if (axis <= highTriggerValue && !axisPressDown[axisNameExt])
                {
                    result = true;
                    axisPressDown[axisNameExt] = true;
                }
                else if (axis >= lowTriggerLevel && axisPressDown[axisNameExt])
                {
                    axisPressDown[axisNameExt] = false;
                }

            }
            else
            {

                if (axis <= lowTriggerLevel && axisPressDown[axisNameExt])
                {
                    axisPressDown[axisNameExt] = false;
                }
                else if (axis >= highTriggerValue && !axisPressDown[axisNameExt])
                {
                    result = true;
                    axisPressDown[axisNameExt] = true;
                }

            }
            return result;
        }

        /// <summary>
        /// Release edge: with a positive limit it fires once when the axis drops to the limit or
        /// below, and rearms once the axis rises to the limit or above; a negative limit mirrors
        /// this. The latch starts false, so the first call with the axis already under the limit
        /// reports true. The two tests are not exclusive, so with a positive limit a reading
        /// exactly on it both fires and rearms in one call.
        /// </summary>
        public static bool GetAxisPressUp(string axisName, float limitValue)
        {
            if (!useJoystick)
                return false;

            string axisNameExt = GetAxisName(axisName, limitValue);
            if (!axisPressUp.ContainsKey(axisNameExt))
                axisPressUp[axisNameExt] = false;


            float axis = Input.GetAxis(axisName);
            bool result = false;

            if (limitValue < 0f)
            {
                if (axis <= limitValue && axisPressUp[axisNameExt])
                {
                    axisPressUp[axisNameExt] = false;
                }
                if (axis >= limitValue && !axisPressUp[axisNameExt])
                {
                    result = true;
                    axisPressUp[axisNameExt] = true;
                }

            }
            else
            {
                if (axis <= limitValue && !axisPressUp[axisNameExt])
                {
                    result = true;
                    axisPressUp[axisNameExt] = true;
                }
                if (axis >= limitValue && axisPressUp[axisNameExt])
                {
                    axisPressUp[axisNameExt] = false;
                }

            }
            return result;
        }

        /// <summary>
        /// Turns the move axes into a digital direction: each axis counts only past 0.5 and becomes
        /// a unit step, with the vertical axis inverted. Diagonals are not normalized; for example,
        /// x 0.7 and y -0.9 give (1, 1) with length about 1.41.
        /// </summary>
        public static Vector2 UseMovementAxis()
        {
            if (!useJoystick)
                return Vector2.zero;

            Vector2 result = Vector2.zero;

            float x = Input.GetAxis(joystickControls[MOVE_HORIZONTAL].control);
            if (x < -0.5f)
                result += Vector2.left;
            else if (x > 0.5f)
                result += Vector2.right;

            float y = Input.GetAxis(joystickControls[MOVE_VERTICAL].control);
            if (y < -0.5f)
                result += Vector2.up;
            else if (y > 0.5f)
                result += Vector2.down;
            return result;

        }

        /// <summary>
        /// Held check for a keyboard binding. A key code takes priority; otherwise the axis must be
        /// beyond 0.5 in the direction of the bound sign. A binding with neither gives false.
        /// </summary>
        public static bool CheckControl(string key)
        {
            if (useJoystick)
                return false;

            KeySettings setts = GetKeySettings(key);
            if (setts.keyCode != KeyCode.None)
                return Input.GetKey(setts.keyCode);
            else
            {
                if (setts.axisSign > 0)
                    return Input.GetAxis(setts.axis) > 0.5f;
                else if (setts.axisSign < 0)
                    return Input.GetAxis(setts.axis) < -0.5f;
            }
            return false;
        }

        /// <summary>
        /// Same as CheckControl, but key codes report only the press frame; axis bindings such as
        /// the scroll wheel are still read by level.
        /// </summary>
        public static bool CheckControlDown(string key)
        {
            if (useJoystick)
                return false;

            KeySettings setts = GetKeySettings(key);
            if (setts.keyCode != KeyCode.None)
                return Input.GetKeyDown(setts.keyCode);
            else
            {
                if (setts.axisSign > 0)
                    return Input.GetAxis(setts.axis) > 0.5f;
                else if (setts.axisSign < 0)
                    return Input.GetAxis(setts.axis) < -0.5f;
            }
            return false;
        }

        /// <summary>
        /// Axis bindings never report a release here.
        /// </summary>
        public static bool CheckControlUp(string key)
        {
            if (useJoystick)
                return false;

            KeySettings setts = GetKeySettings(key);
            if (setts.keyCode != KeyCode.None)
                return Input.GetKeyUp(setts.keyCode);
            return false;
        }

        /// <summary>
        /// Lists every default action in default order, each with its override if one exists;
        /// overrides for actions missing from defaultControls are not listed.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, KeySettings>> GetAllKeys()
        {
            foreach (KeyValuePair<string, KeySettings> pair in defaultControls)
            {
                if (controls.ContainsKey(pair.Key))
                    yield return new KeyValuePair<string, KeySettings>(pair.Key, controls[pair.Key]);
                else
                    yield return pair;
            }
        }


        /// <summary>
        /// Axis names containing "joystick" in any letter case read as 0 in keyboard mode; other
        /// axes read normally in both modes.
        /// </summary>
        public static float GetAxis(string axis)
        {
            if (axis.ToLower().Contains("joystick") && !useJoystick)
                return 0f;
            return Input.GetAxis(axis);
        }

        /// <summary>
        /// The KeyCode overloads are keyboard-only and always false in joystick mode, while the
        /// string overloads below block only joystick names in keyboard mode.
        /// </summary>
        public static bool GetKeyDown(KeyCode code)
        {
            if (useJoystick)
                return false;
            return Input.GetKeyDown(code);
        }

        public static bool GetKeyUp(KeyCode code)
        {
            if (useJoystick)
                return false;
            return Input.GetKeyUp(code);
        }

        public static bool GetKey(KeyCode code)
        {
            if (useJoystick)
                return false;
            return Input.GetKey(code);
        }

        public static bool GetKeyDown(string code)
        {
            if (code.ToLower().Contains("joystick") && !useJoystick)
                return false;
            return Input.GetKeyDown(code);
        }

        public static bool GetKeyUp(string code)
        {
            if (code.ToLower().Contains("joystick") && !useJoystick)
                return false;
            return Input.GetKeyUp(code);
        }

        public static bool GetKey(string code)
        {
            if (code.ToLower().Contains("joystick") && !useJoystick)
                return false;
            return Input.GetKey(code);
        }

        /// <summary>
        /// Changes stay in memory until Save writes them.
        /// </summary>
        public static void SetKeySettings(string key, KeySettings keySettings)
        {
            controls[key] = keySettings;
        }

        /// <summary>
        /// Unknown action names throw from the defaultControls indexer.
        /// </summary>
        public static KeySettings GetKeySettings(string key)
        {
            if (controls.ContainsKey(key))
                return controls[key];
            return defaultControls[key];
        }

        /// <summary>
        /// Deletes saved overrides for every default action and drops the in-memory ones, which
        /// returns all bindings to defaults.
        /// </summary>
        public static void Reset()
        {
            foreach (string key in defaultControls.Keys)
            {
                PlayerPrefs.DeleteKey("control_" + key);
            }
            controls.Clear();
        }

        /// <summary>
        /// Stored values use the KeySettings.ToString format under "control_" plus the action name.
        /// </summary>
        static void Load(string key)
        {
            if (PlayerPrefs.HasKey("control_" + key))
                controls.Add(key, new KeySettings(PlayerPrefs.GetString("control_" + key)));
        }

        /// <summary>
        /// Reads gamepad.cfg from the _data folder beside the application data folder, as a JSON
        /// object mapping action names to {axis, ctrl}, then restores saved keyboard overrides.
        /// Both steps insert with Add, so a second call without clearing would throw on repeated
        /// names. Reset clears the overrides but not joystickControls.
        /// </summary>
        public static void Load()
        {
            string gamepad = File.ReadAllText(Application.dataPath + "/../_data/gamepad.cfg");
            Dictionary<string, object> map = (Dictionary<string, object>)JSON.Instance.Parse(gamepad);
            foreach (KeyValuePair<string, object> pair in map)
            {
                joystickControls.Add(pair.Key, new InputManagerJoystickData(new RawNode(pair.Value)));
            }

            foreach (string key in defaultControls.Keys)
            {
                Load(key);
            }
        }

        /// <summary>
        /// Only overridden actions are written; actions still on defaults get no PlayerPrefs entry.
        /// </summary>
        public static void Save()
        {
            foreach (KeyValuePair<string, KeySettings> pair in controls)
            {
                PlayerPrefs.SetString("control_" + pair.Key, pair.Value.ToString());
            }
        }

        /// <summary>
        /// A keyboard binding: either a key code, or, with KeyCode.None, an axis name plus the sign
        /// that counts as pressed.
        /// </summary>
        public class KeySettings
        {
            public KeyCode keyCode { get; set; }

            public string axis { get; set; }

            public int axisSign { get; set; }

            public KeySettings(KeyCode keyCode, string axis = "", int axisSign = 0)
            {
                this.keyCode = keyCode;
                this.axis = axis;
                this.axisSign = axisSign;
            }

            /// <summary>
            /// Parses the ToString form "code,axis,sign". For example, "0,Mouse ScrollWheel,-1"
            /// gives KeyCode.None with the scroll wheel and sign -1. Fewer than three parts or
            /// non-numeric parts throw.
            /// </summary>
            public KeySettings(string data)
            {
                string[] split = data.Split(',');
                keyCode = (KeyCode)int.Parse(split[0]);
                axis = split[1];
                axisSign = int.Parse(split[2]);
            }

            public KeySettings(KeySettings copy)
            {
                keyCode = copy.keyCode;
                axisSign = copy.axisSign;
                axis = copy.axis;
            }

            /// <summary>
            /// Strips the Alpha prefix of number-row keys, so Alpha3 shows as 3.
            /// </summary>
            public string GetKeyCodeName()
            {
                string result = keyCode.ToString();
                if (result.StartsWith("Alpha"))
                    result = result.Replace("Alpha", string.Empty);
                return result;
            }

            public override string ToString()
            {
                return (int)keyCode + "," + axis + "," + axisSign;
            }

            /// <summary>
            /// The argument decides the rule: if it has a key code, only key codes are compared;
            /// otherwise axis and sign must both match. So a.Compare(b) and b.Compare(a) can
            /// differ.
            /// </summary>
            public bool Compare(KeySettings compare)
            {
                if (compare.keyCode != KeyCode.None)
                    return keyCode == compare.keyCode;
                else
                    return axis == compare.axis
                            && axisSign == compare.axisSign;
            }

            /// <summary>
            /// Usable when it has a key code, or an axis name with a non-zero sign.
            /// </summary>
            public bool IsGood()
            {
                return keyCode != KeyCode.None || (!string.IsNullOrEmpty(axis) && axisSign != 0);
            }

        }

        /// <summary>
        /// State values for CheckJoystickControl, whose default is sDOWN.
        /// </summary>
        public const int sGET = 0;
        public const int sDOWN = 1;
        public const int sUP = 2;

    }
}
