/*
 * Drives the form, the joystick data and the key and axis line formats through the
 * recorded-joystick stub. Each recording is a temp file named on the environment variable the stub
 * reads, so writing, deleting and rewriting that file attaches, unplugs and replugs a joystick.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.DirectX.DirectInput;
using Xunit;

namespace _p51Configurator
{
    public class JoyResTesterTests
    {
        // Attaches one recorded joystick through the stand-in (none when no lines are given).
        private static void Attach(params string[] lines)
        {
            string file = Path.Combine(Path.GetTempPath(), "Test Stick.txt");
            File.WriteAllLines(file, lines);
            // With no lines the variable is cleared, so GetDevices finds no joystick, even though
            // an empty file is still written.
            Environment.SetEnvironmentVariable("DIRECTINPUT_JOYSTICKS", lines.Length > 0 ? file : null);
        }

        [Fact]
        public void KeyPropertiesRoundTripsItsLine()
        {
            // Spaces in the function name become underscores in the line, and reading the line
            // turns them back into spaces.
            Assert.Equal("Fire_Main_Gun Ctrl+F", new KeyProperties("Fire Main Gun", "Ctrl+F").ToString());
            KeyProperties key = new KeyProperties("Fire_Main_Gun Ctrl+F");
            Assert.Equal("Fire Main Gun", key.Function);
            Assert.Equal("Ctrl+F", key.Shortcut);
        }

        [Fact]
        public void AxisPropertiesRoundTripsItsLineWithRegisteredController()
        {
            // The controllers are registered first because a line names a controller only by its
            // id, and reading the line maps that id back to the registered name.
            AxisProperties.addController("Stick A", 7);
            AxisProperties.addController("Throttle B", 8);
            // The fifth argument, 50, does not appear in the line.
            Assert.Equal("Pitch_Up joystick:7:Y True", new AxisProperties("Pitch Up", 7, "Y", true, 50).ToString());

            AxisProperties axis = new AxisProperties("Roll_Left joystick:8:RX False");
            Assert.Equal("Roll Left", axis.Function);
            Assert.Equal("Throttle B", axis.JoyName);
            Assert.Equal("RX", axis.AxisID);
            Assert.False(axis.Invert);
            axis.JoyName = "Stick A";
            // Setting JoyName changes JoyID to the id registered for that name.
            Assert.Equal("7", axis.JoyID);
            // Id 9 was never registered, so reading this line throws.
            Assert.Throws<KeyNotFoundException>(() => new AxisProperties("Yaw joystick:9:Z False"));
        }

        [Fact]
        public void JoystickDataLeavesOutStepsFromZeroAndAtCentre()
        {
            // The expected resolutions fit 65536 divided by the smallest step that is kept. X
            // moves by 64, giving 1024. Y keeps only 1 to 257, a step of 256, giving 256. Z keeps
            // only 32255 to 32511, also 256, giving 256.
            Attach("1000 0 32255 5000 5000 5000 5000 5000",
                   "1064 1 32511 5000 5000 5000 5000 5000",
                   "1128 257 32767 5000 5000 5000 5000 5000",
                   "1128 257 32768 5000 5000 5000 5000 5000");
            DeviceInstance instance = (DeviceInstance)Assert.Single(Manager.GetDevices(DeviceClass.GameControl, EnumDevicesFlags.AttachedOnly));
            JoystickData data = new JoystickData(new Device(instance.InstanceGuid));
            for (int i = 0; i < 4; i++)
            {
                data.joystick.Poll();
                data.update();
            }
            // The repeated 1128 on the last line is counted once, so X has 3 values.
            Assert.Equal(3, data.CountX);
            Assert.Equal(1024, data.ResX);
            Assert.Equal(256, data.ResY);   // the step 0 -> 1 is left out
            Assert.Equal(4, data.CountZ);
            Assert.Equal(256, data.ResZ);   // the steps to and from 32767 are left out
            Assert.Equal(1, data.CountRX);
            Assert.Equal(1, data.ResRX);    // fewer than two values
        }

        [Fact]
        public void MainFormMeasuresThePickedJoystick()
        {
            Attach("32767 32767 32767 32767 32767 32767 0 0",
                   "32831 32767 32767 32767 32767 32767 1024 0",
                   "32895 32767 32767 32767 32767 32767 2048 0");
            using (MainForm form = new MainForm())
            {
                // The device name is the file name without its extension.
                Assert.Equal("Test Stick", ((DeviceInstance)Assert.Single(form.joysticks.Items)).InstanceName);
                // Setting the index raises SelectedIndexChanged, which opens the device and starts
                // the timer.
                form.joysticks.SelectedIndex = 0;
                Assert.True(form.timer.Enabled);
                // The ticks are called directly, and each one plays back the next line of the
                // recording.
                for (int i = 0; i < 3; i++)
                    form.timer_Tick(form.timer, EventArgs.Empty);
                form.timer.Stop();
                // X keeps only the step 32831 to 32895 of 64, giving 1024. Slider keeps only 1024
                // to 2048, giving 64.
                Assert.Contains("X             3        1024\n", form.results.Text);
                Assert.Contains("Slider        3          64\n", form.results.Text);

                // Unplugged, the tick says so; plugged in again, polling goes on.
                string file = Path.Combine(Path.GetTempPath(), "Test Stick.txt");
                string[] lines = File.ReadAllLines(file);
                File.Delete(file);
                // With the file gone, Poll throws, the retried Acquire throws as well and is
                // swallowed, and the tick shows the lost message.
                form.timer_Tick(form.timer, EventArgs.Empty);
                Assert.Equal("The joystick is lost; waiting for it to come back.", form.results.Text);
                File.WriteAllLines(file, lines);
                // The stub device still holds the lines it read when it was created and is past
                // the last one, so this poll leaves the state as it was and the figures do not
                // change.
                form.timer_Tick(form.timer, EventArgs.Empty);
                Assert.Contains("X             3        1024\n", form.results.Text);
            }
        }

        [Fact]
        public void MainFormSaysNoJoystickIsAttachedAndPollsNothing()
        {
            Attach();
            using (MainForm form = new MainForm())
            {
                Assert.Equal("No joystick attached.", form.results.Text);
                Assert.False(form.joysticks.Enabled);
                // No item can be selected, so nothing ever starts the timer.
                Assert.False(form.timer.Enabled);
            }
        }
    }
}
