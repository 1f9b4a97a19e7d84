/*
 * Stores player options in PlayerPrefs under fixed string keys. Most properties read and write
 * PlayerPrefs directly. The cursor lock and screen mode setters also apply the value to Unity at
 * once. Init seeds defaults for missing keys, records the display's native size, and applies
 * brightness, audio volumes and the cursor texture. showDamage is read from a static cache that
 * only Init fills from PlayerPrefs, so Init has to run before that value means anything.
 */
using Assets.game.common.audio;
using Assets.game.common.locale;
using UnityEngine;

namespace Assets.game {
    public static class GameSettings {
        /// <summary>
        /// Layer ids passed to AudioPlayer.SetVolume in Init.
        /// </summary>
        public const int MUSIC_LAYER = 1;
        public const int SFX_LAYER = 0;

        /// <summary>
        /// PlayerPrefs.GetFloat returns 0 for a missing key, so this reads 0 until Init has seeded
        /// it.
        /// </summary>
        public static float musicVolume {
            get {
                return PlayerPrefs.GetFloat("MUSIC_VOLUME");
            }

            set {
                PlayerPrefs.SetFloat("MUSIC_VOLUME", value);
            }
        }

        public static float sfxVolume {
            get {
                return PlayerPrefs.GetFloat("SFX_VOLUME");
            }

            set {
                PlayerPrefs.SetFloat("SFX_VOLUME", value);
            }
        }

        /// <summary>
        /// Scales both layers in Init. With music 0.8 and total 0.5, the music layer gets 0.4.
        /// </summary>
        public static float totalVolume {
            get {
                return PlayerPrefs.GetFloat("TOTAL_VOLUME");
            }

            set {
                PlayerPrefs.SetFloat("TOTAL_VOLUME", value);
            }
        }

        /// <summary>
        /// Written only by Init from Display.main.systemWidth, so this reads 0 before the first
        /// Init.
        /// </summary>
        public static int nativeWidth {
            get {
                return PlayerPrefs.GetInt("NATIVE_WIDTH");
            }
        }

        public static int nativeHeight {
            get {
                return PlayerPrefs.GetInt("NATIVE_HEIGHT");
            }
        }

        /// <summary>
        /// Defaults to unlocked when the key is missing. The setter also applies Cursor.lockState
        /// immediately.
        /// </summary>
        public static bool lockedCursor {
            get {
                return PlayerPrefs.GetInt("LOCK_CURSOR", 0) > 0;
            }

            set {
                PlayerPrefs.SetInt("LOCK_CURSOR", value ? 1 : 0);
                Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None;
            }
        }

        /// <summary>
        /// Offsets a base of 0.25 by brightness minus 0.5 and clamps each channel to 0..1. With
        /// brightness 0.5 and ra 0, red is 0.25. With brightness 1 and ra 255, red is 0.25 + 0.5 +
        /// 1 = 1.75, clamped to 1.
        /// </summary>
        public static void SetAmbientLight(int ra, int ga, int ba) {
            var delta = brightness - 0.5f;

            var r = Mathf.Clamp01(0.25f + delta + ((float)ra) / 255);
            var g = Mathf.Clamp01(0.25f + delta + ((float)ga) / 255);
            var b = Mathf.Clamp01(0.25f + delta + ((float)ba) / 255);

            RenderSettings.ambientLight = new Color(r, g, b);
        }

        public static float brightness {
            get {
                return PlayerPrefs.GetFloat("BRIGHTNESS");
            }

            set {
                PlayerPrefs.SetFloat("BRIGHTNESS", value);
            }
        }

        /// <summary>
        /// True means full screen; the setter pushes the value to Screen.fullScreen as well.
        /// </summary>
        public static bool screenMode {
            get {
                return PlayerPrefs.GetInt("SCREEN_MODE") > 0;
            }

            set {
                PlayerPrefs.SetInt("SCREEN_MODE", value ? 1 : 0);
                Screen.fullScreen = value;
            }
        }

        /// <summary>
        /// Defaults to true when never set; the same goes for shakeScreen.
        /// </summary>
        public static bool floatingCamera {
            get {
                return PlayerPrefs.GetInt("FLOATING_CAMERA", 1) > 0;
            }

            set {
                PlayerPrefs.SetInt("FLOATING_CAMERA", value ? 1 : 0);
            }
        }

        public static bool shakeScreen {
            get {
                return PlayerPrefs.GetInt("SHAKE_SCREEN", 1) > 0;
            }

            set
            {
                PlayerPrefs.SetInt("SHAKE_SCREEN", value ? 1 : 0);
            }
        }

        public static string locale {
            get {
                return PlayerPrefs.GetString("LOCALE", Locale.defaultLocale);
            }

            set {
                PlayerPrefs.SetString("LOCALE", value);
            }
        }

        /// <summary>
        /// Cached copy of SHOW_DAMAGE; it stays false until Init loads it.
        /// </summary>
        private static bool _showDamage;
        public static bool showDamage {
            get {
                return _showDamage;
            }

            set {
                _showDamage = value;
                PlayerPrefs.SetInt("SHOW_DAMAGE", value ? 1 : 0);
            }
        }

        public static void Init() {
            if (!PlayerPrefs.HasKey("MUSIC_VOLUME")) {
                PlayerPrefs.SetFloat("MUSIC_VOLUME", 0.8f);
            }

            if (!PlayerPrefs.HasKey("SFX_VOLUME")) {
                PlayerPrefs.SetFloat("SFX_VOLUME", 1.0f);
            }

            if (!PlayerPrefs.HasKey("TOTAL_VOLUME")) {
                PlayerPrefs.SetFloat("TOTAL_VOLUME", 0.5f);
            }

            if (!PlayerPrefs.HasKey("SHOW_DAMAGE")) {
                PlayerPrefs.SetInt("SHOW_DAMAGE", 1);
            }

            _showDamage = PlayerPrefs.GetInt("SHOW_DAMAGE") > 0;

            // On the first run full screen is the default, and assigning screenMode also saves the
            // key.
            if (!PlayerPrefs.HasKey("SCREEN_MODE")) {
                var v = true;
                Screen.fullScreen = v;

                screenMode = v;
            } else {
                Screen.fullScreen = screenMode;
            }

            // This self-assignment runs the setter, which re-applies the stored lock state to
            // Cursor.lockState and writes the key back.
            lockedCursor = lockedCursor;

            if (!PlayerPrefs.HasKey("BRIGHTNESS")) {
                PlayerPrefs.SetFloat("BRIGHTNESS", 0.5f);
            }

            // Overwritten on every Init with the current system resolution.
            PlayerPrefs.SetInt("NATIVE_WIDTH", Display.main.systemWidth);
            PlayerPrefs.SetInt("NATIVE_HEIGHT", Display.main.systemHeight);

            // Unlike SetAmbientLight, this adds brightness directly and does not clamp. The
            // default of 0.5 gives a grey of 0.75.
            RenderSettings.ambientLight = new Color(0.25f + brightness, 0.25f + brightness, 0.25f + brightness);

            AudioPlayer.SetVolume(GameSettings.MUSIC_LAYER, musicVolume * totalVolume);
            AudioPlayer.SetVolume(GameSettings.SFX_LAYER, sfxVolume * totalVolume);

            // Loads the crosshair from Resources as a software cursor with its hotspot at 35,35.
            Cursor.SetCursor(Resources.Load<Texture2D>("texture/other/crosshair"), new Vector2(35, 35), CursorMode.ForceSoftware);
        }
    }
}
