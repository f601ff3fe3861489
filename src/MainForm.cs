/*
 * Fills a drop-down with the attached game controllers and measures the one the user picks.
 * Picking one opens and acquires that device, wraps it in a JoystickData and starts a 20 ms timer.
 * Each tick polls the device, calls data.update() and prints the value count and resolution of
 * each axis, one row per axis. If a poll throws, the tick shows a lost message and tries to
 * acquire the device again. The timer only starts after a pick, so data is always set before any
 * tick runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.DirectInput;

namespace _p51Configurator
{
    /// <summary>
    /// Lists the attached game controllers and measures the resolution of the one picked.
    /// </summary>
    public class MainForm : Form
    {
        internal ComboBox joysticks = new ComboBox();
        internal Label results = new Label();
        internal Timer timer = new Timer();
        private JoystickData data;

        public MainForm()
        {
            Text = "JoyResTester";
            ClientSize = new Size(340, 220);
            joysticks.Dock = DockStyle.Top;
            joysticks.DropDownStyle = ComboBoxStyle.DropDownList;
            // With this DisplayMember the list shows each DeviceInstance by its name, while
            // SelectedItem is still the instance itself, whose InstanceGuid is used to open the
            // device.
            joysticks.DisplayMember = "InstanceName";
            joysticks.SelectedIndexChanged += new EventHandler(joysticks_SelectedIndexChanged);
            results.Dock = DockStyle.Fill;
            results.Font = new Font(FontFamily.GenericMonospace, 10);
            timer.Interval = 20;
            timer.Tick += new EventHandler(timer_Tick);
            // The Fill label is added before the Top combo box. WinForms docks from the end of
            // Controls, so the combo box takes the top strip first and the label fills the rest.
            Controls.Add(results);
            Controls.Add(joysticks);

            foreach (DeviceInstance instance in Manager.GetDevices(DeviceClass.GameControl, EnumDevicesFlags.AttachedOnly))
                joysticks.Items.Add(instance);
            // With no devices the list is disabled, so SelectedIndexChanged never fires and the
            // timer never starts.
            if (joysticks.Items.Count == 0)
            {
                joysticks.Enabled = false;
                results.Text = "No joystick attached.";
            }
            else
                results.Text = "Pick a joystick, then move each axis over its whole range.";
        }

        private void joysticks_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new pick builds a new Device and a new JoystickData, so the counts start again
            // from nothing for that device.
            Device joystick = new Device(((DeviceInstance)joysticks.SelectedItem).InstanceGuid);
            joystick.SetDataFormat(DeviceDataFormat.Joystick);
            // Background lets input be read while the form is not focused, and NonExclusive lets
            // other programs use the device at the same time.
            joystick.SetCooperativeLevel(this, CooperativeLevelFlags.Background | CooperativeLevelFlags.NonExclusive);
            joystick.Acquire();
            data = new JoystickData(joystick);
            timer.Start();
        }

        internal void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                data.joystick.Poll();
            }
            catch (InputException)
            {
                // Unplugged or no longer acquired: acquire it again, and poll once it is back.
                results.Text = "The joystick is lost; waiting for it to come back.";
                try { data.joystick.Acquire(); } catch (InputException) { }
                return;
            }
            // update runs only after a poll that succeeded, so a lost device adds no values.
            data.update();
            results.Text = "Axis     Values  Resolution\n"
                + row("X", data.CountX, data.ResX) + row("Y", data.CountY, data.ResY)
                + row("Z", data.CountZ, data.ResZ) + row("RX", data.CountRX, data.ResRX)
                + row("RY", data.CountRY, data.ResRY) + row("RZ", data.CountRZ, data.ResRZ)
                + row("Slider", data.CountSlider, data.ResSlider) + row("Slider2", data.CountSlider2, data.ResSlider2);
        }

        private static string row(string axis, int count, int resolution)
        {
            // For example, row("X", 3, 1024) pads "X" to 8 characters, right-aligns 3 in 7 and
            // 1024 in 12, giving "X", 13 spaces, "3", 8 spaces, "1024".
            return string.Format("{0,-8}{1,7}{2,12}\n", axis, count, resolution);
        }
    }
}
