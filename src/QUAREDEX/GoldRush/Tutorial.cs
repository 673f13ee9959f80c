/*
 * Remembers which tutorial screens the player has passed as a bit mask kept in PlayerPrefs. Awake
 * reads the mask once, and each static property tests or sets its own bit on the singleton
 * instance. Every set writes the whole mask back immediately, so progress survives restarts.
 */
using UnityEngine;

namespace QUAREDEX.GoldRush
{
    public class Tutorial : SingletonMonoBehaviour<Tutorial>
    {
        /// <summary>
        /// Each value is a distinct power of two, so several screens combine in one int; for
        /// example, passing WELCOME and PANNING stores 1 | 8 = 9.
        /// </summary>
        [System.Flags]
        private enum Screens
        {
            WELCOME          = 1,
            HOW_TO_DIG       = 2,
            ROTATE_DEVICE    = 4,
            PANNING          = 8,
            ROTATE_DEVICE_BACK = 16,
            DIGS_PER_MOUND      = 32,
            CLEAR_MINE          = 64,
            PROGRESS            = 128,
            WINTER            = 256
        }

        const string SETTINGS_NAME = "TutorialsSettings";
        
        Screens currentSettings;

        protected override void Awake()
        {
            base.Awake();            
            // A missing key reads as 0, which means no screen has been passed yet.
            currentSettings = (Screens)PlayerPrefs.GetInt(SETTINGS_NAME);
        }

        /// <summary>
        /// Deletes every PlayerPrefs key, including the timers Winter saves, not only this mask.
        /// </summary>
        public static void ClearPrefs()
        {
            PlayerPrefs.DeleteAll();
        }

        public static bool WelcomePassed
        {
            // True only when the WELCOME bit is set; the other bits do not affect the result.
            get { return (Instance.currentSettings & Screens.WELCOME) == Screens.WELCOME; }
            // Setting adds this screen's bit and saves the whole mask immediately; the properties
            // below follow the same pattern, each with its own bit.
            set
            {
                Instance.currentSettings |= Screens.WELCOME;
                PlayerPrefs.SetInt(SETTINGS_NAME, (int)Instance.currentSettings);
            }
        }

        public static bool HowToDigPassed
        {
            get { return (Instance.currentSettings & Screens.HOW_TO_DIG) == Screens.HOW_TO_DIG; }
            set
            {
                Instance.currentSettings |= Screens.HOW_TO_DIG;
                PlayerPrefs.SetInt(SETTINGS_NAME, (int)Instance.currentSettings);
            }
        }
        
        public static bool RotateDevicePassed
        {
            get { return (Instance.currentSettings & Screens.ROTATE_DEVICE) == Screens.ROTATE_DEVICE; }
            set
            {
                Instance.currentSettings |= Screens.ROTATE_DEVICE;
                PlayerPrefs.SetInt(SETTINGS_NAME, (int)Instance.currentSettings);
            }
        }

        public static bool PanningPassed
        {
            get { return (Instance.currentSettings & Screens.PANNING) == Screens.PANNING; }
            set
            {
                Instance.currentSettings |= Screens.PANNING;
                PlayerPrefs.SetInt(SETTINGS_NAME, (int)Instance.currentSettings);
            }
        }
        
        /// <summary>
        /// Bits are tested independently, so screens can be passed in any order.
        /// </summary>
        public static bool DigsPerMoundPassed
        {
            get { return (Instance.currentSettings & Screens.DIGS_PER_MOUND) == Screens.DIGS_PER_MOUND; }
            set
            {
                Instance.currentSettings |= Screens.DIGS_PER_MOUND;
                PlayerPrefs.SetInt(SETTINGS_NAME, (int)Instance.currentSettings);
            }
        }

        public static bool ClearMinePassed
        {
            get { return (Instance.currentSettings & Screens.CLEAR_MINE) == Screens.CLEAR_MINE; }
            set
            {
                Instance.currentSettings |= Screens.CLEAR_MINE;
                PlayerPrefs.SetInt(SETTINGS_NAME, (int)Instance.currentSettings);
            }
        }

        public static bool ProgressPassed
        {
            get { return (Instance.currentSettings & Screens.PROGRESS) == Screens.PROGRESS; }
            set
            {
                Instance.currentSettings |= Screens.PROGRESS;
                PlayerPrefs.SetInt(SETTINGS_NAME, (int)Instance.currentSettings);
            }
        }

        public static bool WinterPassed
        {
            get { return (Instance.currentSettings & Screens.WINTER) == Screens.WINTER; }
            set
            {
                Instance.currentSettings |= Screens.WINTER;
                PlayerPrefs.SetInt(SETTINGS_NAME, (int)Instance.currentSettings);
            }
        }
    }
}
