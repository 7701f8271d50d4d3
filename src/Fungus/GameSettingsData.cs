/*
 * Stores the player's settings as ints and bools and pushes them into MainScr's static fields when
 * ApplySettings runs. Percent values are divided by 100 on the way. The language index is turned
 * into its name before the XML reload, and display settings are applied only when
 * MainScr.use_pc_settings is set.
 */
using UnityEngine;

namespace Fungus
{
    public class GameSettingsData
    {
        public bool cameraXAxisInverted = false;
        public bool cameraYAxisInverted = true;
        /// <summary>
        /// Stored as a percent; ApplySettings divides by 100, so 100 gives 1.0 and 150 gives 1.5.
        /// The volume, brightness and vibration fields are converted the same way.
        /// </summary>
        public int cameraSensitivity = 100;
        public int screenShake = 1;
        public int damageDisplay = 1;
        public int hudDisplay = 1;

        public int brightness = 50;
        public int masterVolume = 100;
        public int sfxVolume = 100;
        public int bgmVolume = 100;
        public int vibration = 50;

        // language extension
        public int language = 0;


        // graphical settings
        public int fps = 1;
        public int resolution = 3;
        public int fullscreen = 1;
        public bool vsync = false;
        public int texture_quality = 2;
        public bool dof = true;

        public GameSettingsData()
        {

        }

        public void ApplySettings()
        {
            MainScr.CameraXAxisInverted = cameraXAxisInverted;
            MainScr.CameraYAxisInverted = cameraYAxisInverted;
            MainScr.CameraSensitivity = cameraSensitivity / 100f;
            MainScr.damageDisplay = damageDisplay;
            MainScr.hudDisplay = hudDisplay;
            MainScr.screenShake = screenShake;
            MainScr.brightness = brightness / 100f;
            MainScr.masterVolume = masterVolume / 100f;
            MainScr.sfxVolume = sfxVolume / 100f;
            MainScr.bgmVolume = bgmVolume / 100f;
            // Brightness goes to MainScr twice: as a fraction above, and here as the raw percent
            // value.
            MainScr.SetBrightnessInt(brightness);
            MainScr.vibration = vibration / 100f;

            // Extension language
            MainScr.language = MainScr.GetLanguage(language).ToString();
            // Runs on every ApplySettings call, even when the language index has not changed.
            MainScr.reloadXml();

            // Extension graphical settings
            if (MainScr.use_pc_settings)
            {
                MainScr.fps = fps;
                MainScr.resolution = resolution;
                MainScr.fullscreen = fullscreen;
                MainScr.vsync = vsync;
                MainScr.texture_quality = texture_quality;

                // All of MainScr's display fields are assigned before ApplyGraphicalSettings runs,
                // so it sees the full new set together.
                MainScr.ApplyGraphicalSettings();

                // fps is an option index, not a rate: 0 gives 30, 1 gives 60, and any other value
                // gives -1, which lets Unity use the platform's default rate.
                switch (MainScr.fps)
                {
                    case 0:
                        Application.targetFrameRate = 30;
                        break;
                    case 1:
                        Application.targetFrameRate = 60;
                        break;
                    default:
                        Application.targetFrameRate = -1;
                        break;
                }
            }


        }

        public override string ToString()
        {
            // Prints only a subset of the fields; sensitivity, master volume, vibration, language
            // and display values are left out.
            string format =
                "cameraXAxisInverted: {0}, " +
                "cameraYAxisInverted: {1}, " +
                "hudDisplay: {2}, " +
                "screenShake: {3}, " +
                "brightness: {4}, " +
                "sfxVolume: {5}, " +
                "bgmVolume: {6}";
            return string.Format(format, cameraXAxisInverted, cameraYAxisInverted, hudDisplay, screenShake, brightness, sfxVolume, bgmVolume);
        }
    }
}
