/*
 * Records every distinct value seen on eight joystick axes (X, Y, Z, the three rotations and two
 * sliders) and estimates each axis's resolution from the smallest step between those values. Each
 * update() call reads the device's current state, adds each reading to a per-axis sorted set and
 * recomputes every resolution as 0x10000 divided by that axis's smallest gap. The Res and Count
 * properties only change when update() runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.DirectX.DirectInput;
using JoyResTester.Properties;

namespace _p51Configurator {
    /// <summary>
    /// Object Oriented design for storing joystick elements.
    /// </summary>
    public class JoystickData {

        
        public Device joystick;
        public int sliderIndex = 0;


        /// <summary>
        /// Each dictionary serves as a sorted set: values are always null and only the keys matter,
        /// so a repeated reading overwrites its key and is kept once.
        /// </summary>
        private SortedDictionary<int, Object> resX = new SortedDictionary<int, Object>();
        private SortedDictionary<int, Object> resY = new SortedDictionary<int, Object>();
        private SortedDictionary<int, Object> resZ = new SortedDictionary<int, Object>();
        private SortedDictionary<int, Object> resRX = new SortedDictionary<int, Object>();
        private SortedDictionary<int, Object> resRY = new SortedDictionary<int, Object>();
        private SortedDictionary<int, Object> resRZ = new SortedDictionary<int, Object>();
        private SortedDictionary<int, Object> resSlider = new SortedDictionary<int, Object>();
        private SortedDictionary<int, Object> resSlider2 = new SortedDictionary<int, Object>();

        private int iresX;
        private int iresY;
        private int iresZ;
        private int iresRX;
        private int iresRY;
        private int iresRZ;
        private int iresSlider;
        private int iresSlider2;

        /// <summary>
        /// Find minimum difference possible between 2 distinct axis values.
        /// </summary>
        private int findMinimum(SortedDictionary<int, Object>.KeyCollection keys)
        {
            // With fewer than two keys there is no gap, so 100000 is returned; update() then gets
            // Math.Round(65536 / 100000f), which is 0.65536 rounded to 1.
            int min = 100000;
            if (keys.Count < 2) return min;

            #region Find min value from key collection.
            // Keys come out in ascending order, so each difference is between neighbouring values
            // and is always positive.
            SortedDictionary<int, Object>.KeyCollection.Enumerator ik = keys.GetEnumerator();
            ik.MoveNext();
            int lastKey = ik.Current;
            while (ik.MoveNext())
            {
                int v = ik.Current - lastKey;
                // Gaps that touch 32767 or start at 0 are not counted. For keys 0, 256, 512 the
                // step 0→256 is skipped and 256→512 sets min to 256. If every gap is skipped,
                // 100000 is returned.
                if (v < min &&
                    ik.Current != 32767 && 
                    lastKey != 32767 &&
                    lastKey != 0) {
                    min = v;
                }
                lastKey = ik.Current;
            }
            #endregion
            return min;
        }



        #region Property getters for each value.
        public int ResX { get { return iresX; } }
        public int ResY { get { return iresY; } }
        public int ResZ { get { return iresZ; } }
        public int ResRX { get { return iresRX; } }
        public int ResRY { get { return iresRY; } }
        public int ResRZ { get { return iresRZ; } }
        public int ResSlider { get { return iresSlider; } }
        public int ResSlider2 { get { return iresSlider2; } }

        public int CountX { get { return resX.Count; } }
        public int CountY { get { return resY.Count; } }
        public int CountZ { get { return resZ.Count; } }
        public int CountRX { get { return resRX.Count; } }
        public int CountRY { get { return resRY.Count; } }
        public int CountRZ { get { return resRZ.Count; } }
        public int CountSlider { get { return resSlider.Count; } }
        public int CountSlider2 { get { return resSlider2.Count; } }
        #endregion



        public JoystickData(Device joystick) {
            this.joystick = joystick;
        }

        /// <summary>
        /// Update sets of observed values and output results to internal props.
        /// </summary>

        public void update() {
            // Each reading is stored as a key of its axis's set, so a value seen before adds
            // nothing. The two slider sets take elements 0 and 1 of GetSlider().
            resX[joystick.CurrentJoystickState.X] = null;
            resY[joystick.CurrentJoystickState.Y] = null;
            resZ[joystick.CurrentJoystickState.Z] = null;
            resRX[joystick.CurrentJoystickState.Rx] = null;
            resRY[joystick.CurrentJoystickState.Ry] = null;
            resRZ[joystick.CurrentJoystickState.Rz] = null;
            resSlider[joystick.CurrentJoystickState.GetSlider()[0]] = null;
            resSlider2[joystick.CurrentJoystickState.GetSlider()[1]] = null;

            // The float cast makes the division fractional so it rounds rather than truncates. A
            // smallest gap of 256 gives 65536 / 256 = 256 steps, and a gap of 3 gives 21845.33,
            // which rounds to 21845.
            iresX = (int)Math.Round(0x10000 / (float)findMinimum(resX.Keys));
            iresY = (int)Math.Round(0x10000 / (float)findMinimum(resY.Keys));
            iresZ = (int)Math.Round(0x10000 / (float)findMinimum(resZ.Keys));
            iresRX = (int)Math.Round(0x10000 / (float)findMinimum(resRX.Keys));
            iresRY = (int)Math.Round(0x10000 / (float)findMinimum(resRY.Keys));
            iresRZ = (int)Math.Round(0x10000 / (float)findMinimum(resRZ.Keys));
            iresSlider = (int)Math.Round(0x10000 / (float)findMinimum(resSlider.Keys));
            iresSlider2 = (int)Math.Round(0x10000 / (float)findMinimum(resSlider2.Keys));
        }

    }
}
