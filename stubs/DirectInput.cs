// Stand-in for Managed DirectX's Microsoft.DirectX.DirectInput, which is Windows-only: only the
// members JoyResTester calls. Its joysticks play back recordings: DIRECTINPUT_JOYSTICKS lists
// files (path separator between them); each file that exists is one game controller, named by
// its file name, and each Poll() makes its next line "X Y Z Rx Ry Rz Slider0 Slider1" the state.
// Removing the file unplugs it: Acquire() and Poll() then throw InputException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectInput
{
    public enum DeviceClass { GameControl = 4 }
    public enum EnumDevicesFlags { AttachedOnly = 1 }
    public enum DeviceDataFormat { Joystick }
    [Flags]
    public enum CooperativeLevelFlags { NonExclusive = 2, Background = 8 }

    public class InputException : Exception
    {
        public InputException(string message) : base(message) { }
    }

    public struct DeviceInstance
    {
        private Guid instanceGuid;
        private string instanceName;

        internal DeviceInstance(Guid instanceGuid, string instanceName)
        {
            this.instanceGuid = instanceGuid;
            this.instanceName = instanceName;
        }

        public Guid InstanceGuid { get { return instanceGuid; } }
        public string InstanceName { get { return instanceName; } }
    }

    public sealed class Manager
    {
        internal static Dictionary<Guid, string> recordings = new Dictionary<Guid, string>();

        /// <summary>
        /// This stub ignores deviceClass and flags and lists every recording file that exists,
        /// whereas DirectInput enumerates only devices of the requested class.
        /// </summary>
        public static IEnumerable GetDevices(DeviceClass deviceClass, EnumDevicesFlags flags)
        {
            List<DeviceInstance> devices = new List<DeviceInstance>();
            string files = Environment.GetEnvironmentVariable("DIRECTINPUT_JOYSTICKS");
            if (files == null) return devices;
            foreach (string file in files.Split(Path.PathSeparator))
            {
                if (!File.Exists(file)) continue;
                Guid guid = Guid.NewGuid();
                recordings[guid] = file;
                devices.Add(new DeviceInstance(guid, Path.GetFileNameWithoutExtension(file)));
            }
            return devices;
        }
    }

    public struct JoystickState
    {
        private int[] axes;

        internal JoystickState(int[] axes) { this.axes = axes; }

        public int X { get { return axes[0]; } }
        public int Y { get { return axes[1]; } }
        public int Z { get { return axes[2]; } }
        public int Rx { get { return axes[3]; } }
        public int Ry { get { return axes[4]; } }
        public int Rz { get { return axes[5]; } }
        public int[] GetSlider() { return new int[] { axes[6], axes[7] }; }
    }

    public class Device
    {
        private string file;
        private string[] lines;
        private int next = 0;
        private JoystickState state = new JoystickState(new int[8]);

        public Device(Guid instance)
        {
            file = Manager.recordings[instance];
            lines = File.ReadAllLines(file);
        }

        /// <summary>
        /// Both bodies are empty in this stub, whereas DirectInput sets the device's data format
        /// and cooperative level here.
        /// </summary>
        public void SetDataFormat(DeviceDataFormat format) { }
        public void SetCooperativeLevel(Control parent, CooperativeLevelFlags flags) { }
        public void Acquire()
        {
            if (!File.Exists(file)) throw new InputException("The device is not attached.");
        }

        public void Poll()
        {
            Acquire();
            if (next < lines.Length)
                state = new JoystickState(Array.ConvertAll(lines[next++].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), int.Parse));
        }

        public JoystickState CurrentJoystickState { get { return state; } }
    }
}
