/*
 * Holds two kinds of settings, key shortcuts and joystick axis mappings, and turns each into a
 * one-line space-separated string and back. KeyProperties pairs a function name with a shortcut.
 * AxisProperties maps a function to an axis on a joystick and can invert it. The joystick is
 * looked up through static name and id tables, so addController must register a controller before
 * any axis refers to it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Microsoft.DirectX.DirectInput;



namespace _p51Configurator
{
    public class KeyProperties
    {
        private string function;
        private string shortcut;
        
        public KeyProperties( string function, string shortcut)
        {
            this.function = function;
            this.shortcut = shortcut;
        }

        public KeyProperties( string str )
        {
            this.FromString( str );
        }

        public string Function
        {
            set { function = value; }
            get { return function; }
        }

        public string Shortcut
        {
            set { shortcut = value; }
            get { return shortcut; }
        }

        /// <summary>
        /// Spaces in the function become underscores so the pair stays two tokens, e.g. "Flaps
        /// Down" with "F" gives "Flaps_Down F".
        /// </summary>
        public string ToString()
        {
            StringBuilder stb = new StringBuilder();
            stb.AppendFormat( "{0} {1}" , function.Replace(' ','_'), shortcut);

            return stb.ToString();
        }

        /// <summary>
        /// Reads only the first two tokens; fewer than two throws IndexOutOfRangeException, and any
        /// text after a second space is dropped.
        /// </summary>
        public void FromString( string str )
        {
            string[] strArr = str.Split(' ');
            function = strArr[0].Replace('_', ' ');
            shortcut = strArr[1];
        }

    }



    class AxisProperties
    {
        private string name;
        private uint joyID;
        private string joyName;
        private bool inverted;
        private string axisID;
        private int axisValue;

        /// <summary>
        /// Shared by all instances. addController fills both tables so names and ids map both ways,
        /// and Dictionary.Add throws ArgumentException on a repeated name or id.
        /// </summary>
        private static Dictionary<string, uint> name2id = new Dictionary<string, uint>();
        private static Dictionary<uint, string> id2name = new Dictionary<uint, string>();

        public static void addController(string name, uint id)
        {
            name2id.Add( name , id);
            id2name.Add( id , name);
        }

        public string Function
        {
            set { name = value; }
            get { return name; }
        }

        public string JoyID
        {
            get { return joyID.ToString(); }
            // Setting the id also looks up the name, so an id not registered through addController
            // throws KeyNotFoundException.
            set { this.joyID = uint.Parse(value); this.joyName = id2name[this.joyID];}
        }

        public string JoyName
        {
            get { return joyName; }
            set { this.joyName = value; this.joyID = name2id[value]; }
        }

        public string AxisID
        {
            set { axisID = value; }
            get { return axisID; }
        }

        public bool Invert
        {
            set { inverted = value; }
            get { return inverted; }
        }

        public int AxisValue
        {
            set { axisValue = value; }
            get { return axisValue; }
        }

        public AxisProperties( string name, uint joyID )
            : this( name, joyID, "DISABLED", false, 50 )
        {
        }

        public AxisProperties( string name, uint joyID , string defAxis, bool inverted , int axisValue)
        {
            this.name = name;
            // Goes through the JoyID setter so that joyName is filled in from the controller
            // tables.
            this.JoyID = joyID.ToString();

            this.inverted = inverted;
            axisID = defAxis;
            this.axisValue = axisValue;
        }

        public AxisProperties( string str )
        {
            this.FromString( str );
        }

        public string ToString()
        {
            StringBuilder stb = new StringBuilder();
            // Example: "Pitch" on joystick 3, axis "Y", not inverted gives "Pitch joystick:3:Y
            // False". The axis value is not written.
            stb.AppendFormat( "{0} joystick:{1}:{2} {3}" , name.Replace(' ','_'), this.joyID , this.axisID, this.inverted);

            return stb.ToString();
        }

        /// <summary>
        /// Parses the ToString layout, splitting the second token on colons and skipping its
        /// "joystick" label at index 0. axisValue goes back to 50 because the text does not carry
        /// it.
        /// </summary>
        public void FromString( string str )
        {
            string[] strArr1 = str.Split(' ');
            string[] strArr2 = strArr1[1].Split(':');


            name = strArr1[0].Replace('_',' ');
            inverted = bool.Parse(strArr1[2]);
            JoyID = strArr2[1];
            axisID = strArr2[2];
            axisValue = 50;
        }

    }

}
