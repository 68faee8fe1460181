namespace VelnoLia.Properties
{


    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.8.1.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("de-DE")]
        public string DefaultCulture
        {
            get
            {
                return ((string)(this["DefaultCulture"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<JalbenoDataServiceOptionsC" +
            "onfiguration xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"ht" +
            "tp://www.w3.org/2001/XMLSchema\">\r\n  <ValidateAudience>false</ValidateAudience>" +
            "\r\n  <ValidateIssuer>true</ValidateIssuer>\r\n  <ValidateLifetime>true</ValidateLi" +
            "fetime>\r\n  <ForwardUserCredentials>true</ForwardUserCredentials>\r\n</JalbenoDataS" +
            "erviceOptionsConfiguration>")]
        public global::Jalbeno.Framework.Authentication.JalbenoDataServiceOptionsConfiguration DataServiceOptions
        {
            get
            {
                return ((global::Jalbeno.Framework.Authentication.JalbenoDataServiceOptionsConfiguration)(this["DataServiceOptions"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:9999")]
        public string DataServiceBaseAddress
        {
            get
            {
                return ((string)(this["DataServiceBaseAddress"]));
            }
        }
    }
}
