namespace Component.Wellbeing.Contracts
{
    public static class Constants
    {
        /// <summary>
        /// Constant name of the token provider used to license the Authentication module
        /// </summary>
        public const string Adb2cAuthenticationTokenProviderScope = "adb2c";
    }
}
