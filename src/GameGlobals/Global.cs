/*
 * Process-wide static state shared across the game: camera bounds with helpers to test and clamp
 * positions against them, flags that block input, profile and login flags, and a fixed palette of
 * hair colours. The ograniczenie fields define the bounds, but IsVisible and the clamp helpers
 * read only the left and right pair. Every field is mutable static data, so any script can change
 * the bounds and every later check sees the new values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameGlobals
{
    public static class Global
    {
        public static bool XboxManagerInitiatet = false;
        public static float HeatSetColorThreshold = 0.075f;
        public static bool LogoutForNewUser = false;
        public static Vector3 cameraSpeed = new Vector3(0.02f, 0, 0);
        public static float ograniczenieGorne = 1.25f;
        public static float ograniczenieDolne = -6.2f;
        public static float ograniczenieLewe = -6.5f;
        public static float ograniczeniePrawe = 6.5f;

        public static bool IsVisible(Vector3 targetPosition, float margin)
        {
            // Only x is tested, and margin widens the bounds: with margin 1, x = -7 counts as
            // visible and x = -8 does not.
            if (targetPosition.x < ograniczenieLewe - margin) return false;
            if (targetPosition.x > ograniczeniePrawe + margin) return false;
            return true;
        }
        public static float ClampToCamera(float value, float margin)
        {
            // Here margin shrinks the range instead: margin 0.5 clamps to [-6, 6], so a positive
            // margin keeps the value inside the edges.
            return Mathf.Clamp(value, ograniczenieLewe + margin, ograniczeniePrawe - margin);
        }
        public static Vector3 ClampXToCamera(Vector3 value, float margin)
        {
            value.x = ClampToCamera(value.x, margin);
            return value;
        }

        public static bool GlobalProfileDamaged = false;

        public static Vector3 ActualCameraPosition;

        public static float ActualCameraWidth = ograniczenieLewe;
        public static float ActualCameraHalfWidth = ograniczenieLewe;

        public static int maxLevel = 8;
        public static bool runesLoadingStarted = false;
        public static bool blockUserInputCinematic = false;
        public static bool blockUserInputPause = false;
        public static bool blockUserInputLoading = false;
        /// <summary>
        /// Input counts as blocked while any of the three sources is set, and each one must be
        /// cleared separately.
        /// </summary>
        public static bool blockUserInput => blockUserInputCinematic || blockUserInputLoading || blockUserInputPause;
        public static bool forceGameToRestart = false;

        public static List<Color> hairColors = new List<Color>(){            
            new Color32(0xFC,0xC7,0x35,255),
            new Color32(0x7A,0x93,0x9E,255),
            new Color32(0xD4,0x5B,0x1C,255),
            new Color32(0x7A,0x45,0x10,255),
            new Color32(0xFC,0xB3,0x35,255),
            new Color32(0xFC,0x99,0x35,255),
            new Color32(0xD9,0x88,0x2D,255),
            new Color32(0xB0,0x7E,0x46,255),
            new Color32(0xF7,0xD8,0xA0,255),
            new Color32(0x8C,0x83,0x77,255),
            new Color32(0x59,0x53,0x48,255),
            new Color32(0x59,0x40,0x11,255),
            new Color32(0x66,0x21,0x11,255),
            new Color32(0x7A,0x33,0x00,255),
            new Color32(0xDB,0xA7,0x81,255)
        };
    }
}
