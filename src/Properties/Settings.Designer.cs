namespace JoyResTester.Properties
{


    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        private static global::JoyResTester.Properties.Settings defaultInstance = ((global::JoyResTester.Properties.Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new global::JoyResTester.Properties.Settings())));

        public static global::JoyResTester.Properties.Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
