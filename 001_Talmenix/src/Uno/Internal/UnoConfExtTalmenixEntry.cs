namespace Talmenix.Uno
{
    /// <summary>
    /// The story code name and app kind from UnoCfg ("code_name", "no_talmenix_at_all",
    /// "super_app"), for UNI.Cfg.App, which finds these by name.
    /// </summary>
    public static class UnoConfExtTalmenixEntry
    {
        public static string CodeName()
        {
            return UnoCfg.App.GetString("code_name");
        }

        public static bool IsCodeNameValid()
        {
            return !string.IsNullOrEmpty(CodeName());
        }

        public static bool NoTalmenixAtAll()
        {
            return UnoCfg.App.GetBool("no_talmenix_at_all");
        }

        public static bool IsSuperApp()
        {
            return UnoCfg.App.GetBool("super_app");
        }
    }
}
